/*
 * Base for an orientation-specific screen that knows its owning OrientatedView, forwards Mediate
 * requests to it and reports that view's id as its own.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Wireframe;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class WireableView : MonoBehaviour, IWireableView
	{
		private IOrientatedView _orientatedView;
        public event Action<IMediatableView> mediate;
        public event Action cleanUp;

        public IOrientatedView orientatedView {
			set {
				_orientatedView = value;
			}
		}

        public virtual void Refresh(){
			
		}
		
		public virtual void Init(){
		}
        public void Mediate(IMediatableView view) {
			_orientatedView.Mediate(view);
		}
        public void Remove() {
			
		}
        public Type GetViewType() {
			return this.GetType ();
		}

		public string viewId
        {
			get {return _orientatedView.viewId;}
			// Assignments are ignored; the id comes only from the owning view.
			set { }
		}
	}
}
