/*
 * A tab button whose category decides both which of its children is visible and which string is
 * raised when it is clicked. ShopView sets category, isActive and the overlay, and subscribes to
 * onTabSelected.
 */
using System;
using UnityEngine;

namespace Alsanor.Solvovio{
    public class TabButtonView : MonoBehaviour{

        public GameObject activeGraphic;
        public GameObject tutorialOverlay;

        string _category;

        #region Actions
        event Action<string> _onTabSelected = (string category) => {};
        public event Action<string> onTabSelected{
            add{ _onTabSelected += value; }
            remove{ _onTabSelected -= value; }
        }
        #endregion
        #region Properties
        public string category{
            set {
                _category = value;
                // Every direct child whose name differs from the category, ignoring case, is
                // turned off, so a child named "Currency" shows for "currency" and all other
                // direct children are hidden. A null category throws here.
                for (int i=0; i<transform.childCount; i++){
                    var child = transform.GetChild(i).gameObject;
                    child.SetActive(child.name.ToLower() == _category.ToLower());
                }
            }
        }

        public bool isActive{
            set {activeGraphic.SetActive(value);}
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Raises the stored category; if category was never set, subscribers receive null.
        /// </summary>
        public void OnTabSelected(){
            _onTabSelected(_category);
        }

        public void SetTutorialOverlayVisibilty(bool isVisible){
            tutorialOverlay.gameObject.SetActive(isVisible);
        }
        #endregion
    }
}
