using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Diagnostics;

namespace GalleNo.FoodTruck
{
	[RequireComponent(typeof(Text))]
	public class HUDFPS : MonoBehaviour
	{
		public static HUDFPS instance = null;       //Статическая переменная instance для доступа к объекту класса и всем его атрибутам без необходимости создания объекта!
		private Text text;
		private float updateInterval = 1;       //разница времени с предыдущим обновлением FPS

		private float accum = 0; // количество вычисленных fps           
		private int frames = 0; // количество кадров в кадом обновлении
		private float timeleft; // время,остуавшееся до конца подсчета fps
		private int fps; // частота кадров
		private string format; // формат отображения fps
		private Process currentProcess;
		private int memory;
		private int minFPS = 1000;
		private int sampleCount = 0;
		private int sampleSum = 0;

		void Awake()
		{    
				instance = this;    
				text = GetComponent<Text>();
		}   
  
		void Start()
		{
			timeleft = updateInterval;
			currentProcess = Process.GetCurrentProcess();
			text.enabled = true;
			StartCoroutine(UpdateTextColor());
		}

		IEnumerator UpdateTextColor()
		{
			while(true)
			{
				yield return new WaitForSeconds(1);
				if(text)
					text.color = fps > 30 ? Color.green : fps > 10 ? Color.yellow : Color.red;
			}
		}

		void Update()
		{
			// timeleft - содержит время,оставшееся до обновления показателей fps
			timeleft -= Time.deltaTime;
			accum += Time.timeScale/Time.deltaTime;
			++frames;

			if (timeleft <= 0.0) 
			{           
				fps = (int)(accum / frames);
				++sampleCount;
				sampleSum += fps;
				minFPS = Mathf.Min(minFPS, fps);

				if(text)
				{
					memory = (int)(currentProcess.WorkingSet64*0.000001f);
					format = string.Format("FPS -\nCurr:{0}\nMin:{4}\nVRAM:{1}\nRAM:{2}\n{3}", fps, SystemInfo.graphicsMemorySize, SystemInfo.systemMemorySize, memory, minFPS);
					text.text = format;
				}
				
				timeleft = updateInterval;
				accum = 0.0f;
				frames = 0;
			}
		}

		public float GetFPS()
		{
			return fps;
		}
	}
}
