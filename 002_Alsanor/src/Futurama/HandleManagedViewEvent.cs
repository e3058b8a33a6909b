/*
 * Handles a UI event id of the form "screen!event". It checks that the sender may fire it, asks
 * the flow for the resulting screen stack, and creates and mediates screens that must exist for
 * that stack. Only then does it store the new stack and dispatch the transition signal, so new
 * views exist when the transition runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Alsanor.Strange;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class HandleManagedViewEvent : strange.extensions.command.impl.Command
	{
		public HandleManagedViewEvent()
		{
		}
		/// <summary>
		/// Both stack separators, so one split yields every screen id across layers and visible
		/// groups.
		/// </summary>
		private static char[] _separators = { '>', '|' };

		[Inject]
		public string commandId { get; set; }

		[Inject]
		public IUIFlow uiFlow{ get; set; }

		[Inject]
		public UITransitionSignal uiTransition{ get; set; }

		[Inject]
		public MediateViewSignal mediateView { get; set; }

		override public void Execute()
		{
			Log.Debug ("UI : CURRENT STACK = " + uiFlow.screenStack);

			// No transitions loaded means the flow configuration is not applied yet, so the event
			// is dropped.
			if (uiFlow.transitions.Count == 0)
			{
				Log.Info("UI : NOT INITIALIZED. IGNORING " + commandId);
				return;
			}

			// Example: "menu!play" gives screenId "menu" and eventName "play".
			string[] eventId = commandId.Split('!');
			Log.Assert(eventId.Length == 2, "HandleManagedViewEvent : Event id should contain two strings separated by a !", string.Empty);

			string screenId = eventId[0];
			string eventName = eventId[1];

			// Accepted when there is no stack yet, when the sender is empty or "*", or when the
			// sender is a visible screen; background and hidden screens cannot trigger
			// transitions.
			bool validCaller = uiFlow.screenStack.Length == 0 || screenId == string.Empty || screenId == "*" || uiFlow.GetViewState(screenId) == UIFlow.ViewState.Active;

			if (!validCaller)
			{
				Log.Info("UI : IGNORING " + commandId + " => INVALID CALLER");
				return;
			}

			string screens = uiFlow.GetEventFinalState(eventName);
			if (screens != null)
			{
				if (screens == uiFlow.screenStack)
				{
					Log.Warning("UI : IGNORING DUPLICATED TRANSITION TO CURRENT STATE " + screenId + "!" + eventName + "  ->  " + screens, string.Empty);
				}
				else
				{
					Log.Info("UI : TRANSITION   " + screenId + "!" + eventName + "  ->  " + screens);
					// Runs before screenStack is assigned, because it compares against the old
					// stack to find screens that are newly entering.
					CheckRecreate (screens);

					uiFlow.screenStack = screens;
					uiTransition.Dispatch(screens);
				}
			}
		}

		
		private void CheckRecreate(string finalStack)
		{
			if (finalStack == string.Empty)
			{
				return;
			}

			string[] screens = GetScreens(finalStack);
			Dictionary<string,IMediatableView> attachedViews = GetAttachedPrefabs();


			for (int i = 0, count = screens.Length; i < count; i++)
			{
				string id = screens [i];

				if (!Log.Assert(uiFlow.screens.ContainsKey(id), "UIFlow.screens did not contain screenId " + id, string.Empty))
				{
					continue;
				}

				UIScreen screen = uiFlow.screens[id];

				string[] stack = uiFlow.screenStack.Split (_separators);
				bool notInStack = Array.IndexOf (stack, id) == -1;
				// A lazy screen whose prefab is already attached to a root is reused rather than
				// created.
				bool isLazy = screen.lazyInstantiate && !attachedViews.ContainsKey(screen.prefabId);

				if (notInStack)
				{
					if (screen.recreate || isLazy)
					{
						Log.Info ("UI : CREATING SCREEN " + id + " (" + screen.prefabId + ")" + (!isLazy ? " RECREATE" : " LAZY"));

						IMediatableView targetView = null;
						
						IUIRootView root = uiFlow.GetRootView(screen.type);
						if (root != null)
						{
							targetView = root.CreateSubView (screen.prefabId);
							mediateView.Dispatch(targetView);
						}
						else
						{
							Log.Error ("UI : COULD NOT FIND UIROOT OF TYPE " + screen.type + " REQUIRED BY " + screen.prefabId, string.Empty);
						}
					}
				}
			}
		}

		/// <summary>
		/// Example: "a&gt;b|c" gives {"a", "b", "c"}; a stack with no separator becomes a
		/// one-element array.
		/// </summary>
		private static string[] GetScreens(string stack)
		{
			string[] result;
			if (stack.Contains(UIFlow.SCREEN_STACK_SEPARATOR) || stack.Contains(UIFlow.VISIBLE_SCREENS_SEPARATOR))
			{
				result = stack.Split(_separators);
			}
			else
			{
				result = new string[1]{ stack };
			}
			
			return result;
		}

		/// <summary>
		/// Merges the attached-prefab maps of all roots; for a duplicate prefab id the first root's
		/// entry is kept.
		/// </summary>
		private Dictionary<string, IMediatableView> GetAttachedPrefabs()
		{
			Dictionary<string, IMediatableView> attached = new Dictionary<string, IMediatableView>();
			if (uiFlow.uiRootViews != null)
			{
				foreach(IUIRootView view in uiFlow.uiRootViews)
				{
					foreach(KeyValuePair<string,IMediatableView> kp in view.attachedPrefabs)
					{
						if(!attached.ContainsKey(kp.Key))
						{
							attached[kp.Key] = kp.Value;
						}
						else
						{
							Log.Warning ("UI : IGNORING DUPLICATED ATTACHED PREFAB " + kp.Key, string.Empty);
						}
					}
				}
			}
			
			return attached;
		}
	}
}
