/*
 * UI root tagged UGUI before the base Awake indexes its child views.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class UGUIRootView : UIRootViewBase
	{
        protected override void Awake() {
            rootType = UIScreenTypeId.UGUI;
            base.Awake ();
        }
	}
}
