// Stand-in for the DOTween demo scenes: the demo script with its cubes (plain GameObjects), opened with `load`.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace host
{
	static partial class Scenes
	{
		static partial void RegisterDemos()
		{
			SceneManager.RegisterScene("Basics", () =>
			{
				Basics basics = new GameObject("Basics").AddComponent<Basics>();
				basics.cubeA = Cube("cubeA", new Vector3(-1.5f, 0f, 0f));
				basics.cubeB = Cube("cubeB", new Vector3(1.5f, 0f, 0f));
			});
			SceneManager.RegisterScene("Sequences", () =>
			{
				new GameObject("Sequences").AddComponent<Sequences>().target = Cube("Cube", Vector3.zero);
			});
		}

		static Transform Cube(string name, Vector3 position)
		{
			Transform cube = new GameObject(name).transform;
			cube.position = position;
			return cube;
		}
	}
}
