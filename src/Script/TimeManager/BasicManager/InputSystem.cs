/*
 * Base MonoBehaviour with empty virtual mouse message methods, letting subclasses override them
 * and other code call them directly.
 */
using UnityEngine;

namespace GalleNo.TimeManagers {
	public abstract class InputSystem : MonoBehaviour {
		public virtual void OnMouseDown() {}
		public virtual void OnMouseDrag() {}
		public virtual void OnMouseEnter() {}
		public virtual void OnMouseExit() {}
		public virtual void OnMouseOver() {}
		public virtual void OnMouseUp() {}
	}
}
