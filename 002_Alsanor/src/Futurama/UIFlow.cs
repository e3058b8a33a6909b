/*
 * Holds the screen-flow configuration loaded from JSON and the current screen stack. A stack lists
 * layers separated by '>' and screens shown together separated by '|'. Setting it recomputes which
 * ids are visible (last layer) or background (earlier layers) and appends it to a capped history.
 * GetEventFinalState takes the first transition matching an event and the stack, then resolves
 * special targets: '-' pops a layer, '<' steps back through history, '+' pushes and '=' replaces
 * the top layer.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class UIFlow : IUpdateable, IUIFlow
	{
		public UIFlow()
		{
			_visibleScreens = new List<string>();
			_backgroundScreens = new List<string>();

			screens = new Dictionary<string, UIScreen>();
			transitions = new List<UITransition>();

			_screenStack = string.Empty;
			_screenStackHistory = new List<string>();
			defaultFinalState = string.Empty;

			autoTransitionsEnabled = true;
		}

		public const string SCREEN_STACK_SEPARATOR = ">";
		public const string VISIBLE_SCREENS_SEPARATOR = "|";
		/// <summary>
		/// History keeps at most this many stacks, dropping the oldest first.
		/// </summary>
		private const uint SCREEN_STACK_HISTORY_MAX_SIZE = 50;

		private const string CONFIG_KEY_SCREENS = "screens";
		private const string CONFIG_KEY_ID = "id";
		private const string CONFIG_KEY_TRANSITIONS = "transitions";
		private const string CONFIG_KEY_DEFAULT_FINAL_STATE = "defaultFinalState";

		private string _screenStack;
		private List<string> _visibleScreens;
		private List<string> _backgroundScreens;

		private List<string> _screenStackHistory;

		public IDictionary<string, UIScreen> screens
		{
			get;
			private set;
		}

		public IList<UITransition> transitions
		{
			get;
			private set;
		}

		public string defaultFinalState
		{
			get;
			private set;
		}

		public string screenStack
		{
			get
			{
				return _screenStack;
			}

			set
			{
				_screenStack = value;
				UpdateScreenStackData();
			}
		}

		public IUIRootView[] uiRootViews
		{ 
			get;
			set; 
		}

		public List<string> screenStackHistory
		{
			get { return _screenStackHistory; }
		}

		public bool autoTransitionsEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Replaces the whole configuration, whereas Add merges into it; Dictionary.Add throws on a
		/// screen id that is already present.
		/// </summary>
		public void Update(JSONNode data)
		{
			screens.Clear();
			transitions.Clear();
			Add(data);
		}

		public void Add(JSONNode data)
		{
			JSONArray screenCollection = data.GetCollection(CONFIG_KEY_SCREENS);
			foreach (JSONNode node in screenCollection)
			{
				UIScreen s = new UIScreen();
				s.Update(node);
				screens.Add(node.GetString(CONFIG_KEY_ID, null), s);
			}

			JSONArray trCollection = data.GetCollection(CONFIG_KEY_TRANSITIONS);
			foreach (JSONNode node in trCollection)
			{
				UITransition t = new UITransition();
				t.Update(node); ;
				transitions.Add(t);
			}

			defaultFinalState = data.GetString(CONFIG_KEY_DEFAULT_FINAL_STATE, string.Empty);
		}

		/// <summary>
		/// Returns the first screen id using the prefab, or empty when none does.
		/// </summary>
		public string GetScreenId(string prefabId)
		{
			string screenId = string.Empty;
			foreach (KeyValuePair<string, UIScreen> pair in screens)
			{
				if (pair.Value.prefabId == prefabId)
				{
					screenId = pair.Key;
					break;
				}
			}

			return screenId;
		}

		/// <summary>
		/// Example with stack "a&gt;b": "-" gives "a", "+c" gives "a&gt;b&gt;c", "=c" gives
		/// "a&gt;c", and "c" replaces the stack. Other one-character targets are returned as is.
		/// </summary>
		public string GetEventFinalState(string eventId)
		{
			string result = null;

			result = GetFinalScreenFromTransitions(eventId);

			if (result == null)
			{
				Log.Warning("UI FLOW : COULD NOT FIND FINAL STATE FOR EVENT " + eventId + " AND STACK " + screenStack,  string.Empty);
				return result;
			}
			
			
			if (result == "-") // standard back from event
			{
				result = PopScreen();
			}
			else if (result.Contains("<")) //  snap to history, remove last state from stack
			{
				result = PopHistory(result);
				
			}
			else if (result.Length > 1)
			{
				if (result[0] == '+') // if result starts with '+' coming from the final state prepend current stack instead of replace it
				{
					if(!string.IsNullOrEmpty(screenStack))
					{
						result = screenStack + SCREEN_STACK_SEPARATOR + result.Substring(1);
					}
					else
					{
						result = result.Substring(1);
					}
				}
				else if (result[0] == '=') // transition replaces the last entry of the stack
				{
					
					// With an empty stack Split yields one empty entry, so "=c" produces "c".
					string[] stateStack = screenStack.Split('>');
					
					if (stateStack.Length > 0)
					{
						stateStack [stateStack.Length - 1] = result.Substring(1);
						result = string.Join(SCREEN_STACK_SEPARATOR, stateStack);
					}
				}
				//else keep final state as is
			}
			
			return result;
		}

		public enum ViewState
		{
			Undefined = 0,
			Hidden = 1, //the view is instantiated and hidden on the screen or the view is not instantiated
			Active = 2,
			Background = 3,
			AnimatingOut = 4,
		}

		/// <summary>
		/// Ids in neither list report Hidden; Undefined and AnimatingOut are never returned here.
		/// </summary>
		public ViewState GetViewState(string screenId)
		{
			ViewState state = ViewState.Undefined;
			if(_visibleScreens.Contains(screenId))
			{
				state = ViewState.Active;
			}
			else if(_backgroundScreens.Contains(screenId))
			{
				state = ViewState.Background;
			}
			else
			{
				state = ViewState.Hidden;
			}

			return state;
		}

		public IUIRootView GetRootView(UIScreenTypeId type)
		{
			IUIRootView root = null;
			
			if (uiRootViews != null)
			{
				foreach(IUIRootView view in uiRootViews)
				{
					if(view.rootType == type)
					{
						root = view;
						break;
					}
				}
			}

			return root;
		}

		/// <summary>
		/// Example: "a&gt;b|c&gt;d|e" gives background a, b, c and visible d, e. An empty stack
		/// makes the empty string the one visible id. Every assignment is added to history, repeats
		/// included.
		/// </summary>
		private void UpdateScreenStackData()
		{
			_backgroundScreens.Clear();
			_visibleScreens.Clear();

			string[] screenStackData = _screenStack.Split(new char[]{'>'});

			for (int i = 0, count = screenStackData.Length - 1; i < count; i++)
			{
				string data = screenStackData[i];

				if(data.Contains(VISIBLE_SCREENS_SEPARATOR))
				{
					string[] stackIds = data.Split(new char[]{'|'});

					foreach(string id in stackIds)
					{
						_backgroundScreens.Add(id);
					}
				}
				else
				{
					_backgroundScreens.Add(data);
				}
			}

			string[] lastData = screenStackData[screenStackData.Length - 1].Split(new char[]{'|'});
			
			for (int i = 0, count = lastData.Length; i < count; i++)
			{
				_visibleScreens.Add(lastData[i]);
			}

			_screenStackHistory.Add (_screenStack);
			while (_screenStackHistory.Count > SCREEN_STACK_HISTORY_MAX_SIZE)
			{
				_screenStackHistory.RemoveAt(0);
			}
		}

		private string GetFinalScreenFromTransitions(string eventId)
		{
			string result = null;

			foreach (UITransition t in transitions)
			{
				if (t.eventId == eventId && StackMatches(t))
				{
					result = t.to;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// "*" or an exact match succeeds; otherwise each '*' becomes \w*, '|' is escaped, and the
		/// regex is unanchored, so "menu&gt;*" also matches "main&gt;menu&gt;x".
		/// </summary>
		private bool StackMatches(UITransition transition)
		{
			bool matches = transition.from == "*";
			
			matches |= transition.from == screenStack;

			if (!matches && transition.from.Contains("*"))
			{
				string pattern = transition.from.Replace("*", "\\w*").Replace("|", "\\|");
				matches = Regex.IsMatch(screenStack, pattern);
			}
			
			return matches;
		}

		/// <summary>
		/// Drops the top layer: "a&gt;b|c" becomes "a", and a single-layer stack becomes empty.
		/// </summary>
		private string PopScreen()
		{
			string returnStack = string.Empty;
			
			string[] stackArray = screenStack.Split('>');
			string prefix = string.Empty;
			for (int i=0, count = stackArray.Length - 1; i < count; i++)
			{
				returnStack += prefix + stackArray[i];
				prefix = SCREEN_STACK_SEPARATOR;
			}
			
			return returnStack;
		}

		/// <summary>
		/// The current stack is the last history entry, so one '&lt;' returns the previous stack.
		/// Example: history [x, y, z] and "&lt;" remove z, return y and remove it, leaving [x]. At
		/// least one entry stays for the read; empty history returns defaultFinalState.
		/// </summary>
		private string PopHistory(string targetState)
		{
			string result = defaultFinalState;
			
			if (_screenStackHistory.Count > 0)
			{
				int numOfTabChars = targetState.Split('<').Length-1;
				
				for (int i = 0; i < numOfTabChars && _screenStackHistory.Count > 1; i++)
				{
					_screenStackHistory.RemoveAt(_screenStackHistory.Count-1);
				}
				
				result = _screenStackHistory[_screenStackHistory.Count-1];
				
				_screenStackHistory.RemoveAt(_screenStackHistory.Count-1);
			}
			
			return result;
		}
	}
}
