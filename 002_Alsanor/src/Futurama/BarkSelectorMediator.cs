/*
 * Shows one bark key at a time in its view and steps through the bark list, wrapping around, when
 * the view raises next or previous. WireUp subscribes to the view's events and TearDown removes
 * them. OnShow runs Init and then RefreshView. Each refresh that shows a key also dispatches the
 * HUD update signal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BarkSelectorMediator : ManagedMediator<IBarkSelectorView>
    {
        public enum Screen
        {
            Won,
            Lose,
            Cancel
        }


        [Inject]
        public IBarks barks { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppHUD { get; set; }

        List<Bark> _barkList = new List<Bark>();
        int _currentIndex;
        Screen _screen;


        protected override void WireUp()
        {
            view.onNext += OnNext;
            view.onPrevious += OnPrevious;
        }

        protected override void TearDown()
        {
            view.onNext -= OnNext;
            view.onPrevious -= OnPrevious;
        }

        public override void RefreshView()
        {
            // This guard skips both the label update and the HUD dispatch when the index is out of
            // range, which includes the case of an empty list.
            if (_barkList.Count > _currentIndex)
            {
                view.Refresh(_barkList[_currentIndex].key);

                updateAppHUD.Dispatch();
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            Init();
            RefreshView();
        }

        void OnNext()
        {
            if (_barkList.Count == 0)
            {
                return;
            }
            // Wraps forward to the start: with 3 barks, index 2 becomes (2 + 1) % 3 = 0.
            _currentIndex = ((_currentIndex + 1) % (_barkList.Count));
            RefreshView();
        }

        void OnPrevious()
        {
            if (_barkList.Count == 0)
            {
                return;
            }
            // In C#, % keeps the sign of the left operand, so -1 % 3 is -1. Adding Count and
            // taking % again gives 2, so index 0 wraps back to the last bark.
            _currentIndex = ((_currentIndex - 1) % _barkList.Count + _barkList.Count) % _barkList.Count;
            RefreshView();
        }

        private void Init()
        {
        }
    }
}
