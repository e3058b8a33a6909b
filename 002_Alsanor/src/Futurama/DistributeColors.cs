/*
 * Assigns colors to a list of item entities by backtracking constraint search. Execute shuffles
 * the items and gives each one its own domain, either all colors or the colors whose quota in
 * globalDomain is still positive. It then assigns colors depth-first, checking every injected
 * constraint after each assignment and stopping at the time limit. globalDomain counts are quotas:
 * assigning a color decrements its count, and when the count reaches zero the color leaves every
 * domain, while unassigning restores it. If the first search fails, constraints and quotas are
 * dropped and the search is rerun. foundSolution reports only the first attempt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class DistributeColors : strange.extensions.command.impl.Command
	{
		/// <summary>
		/// Input for one run: items to color, constraint predicates, an optional color quota map
		/// (null means all colors without limits), whether to order values by the round's spawn
		/// weights, and a limit in milliseconds compared against ElapsedMilliseconds.
		/// </summary>
		public class ValueObject
		{
			public List<Entity> variables;
			public List<DistributeColorConstraints.Constraint> constrains;
			public IDictionary<ColorId, int> globalDomain;
			public bool useACSprobabilities;
			public long timeLimit;
		}

		/// <summary>
		/// domains[i] belongs to variables[i]; the two lists are parallel by index.
		/// </summary>
		public class ColorItemCSP
		{
			public List<Entity> variables;
			public List<List<ColorId>> domains;
			public List<DistributeColorConstraints.Constraint> constraints;
		}

		[Inject]
		public ReturnValue<bool> foundSolution { get; set; }

		[Inject]
		public ValueObject vo { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IDistributeColorContraints dcConstraints { get; set; }

		private int _assignments;
		private Stopwatch _stopwatch;
		private List<ColorId> _defaultDomain;

		public override void Execute ()
		{
			dcConstraints.RefreshCach ();

			_defaultDomain = new List<ColorId> (colors.allColors);

			_assignments = 0;
			_stopwatch = new Stopwatch ();
			_stopwatch.Start ();
			// csp.variables is this same list, so the shuffle sets the order in which the search
			// picks items.
			vo.variables.Shuffle ();

			var csp = new ColorItemCSP {
				variables = vo.variables,
				domains =  PrepareDomains (), 
				constraints = vo.constrains
			};
			var assignedVariables = new Dictionary<Entity, ColorId> (csp.variables.Capacity);
			foundSolution.value = Backtrack (assignedVariables, csp);

			var solutionTime = _stopwatch.ElapsedMilliseconds;
			_stopwatch.Stop ();
			_stopwatch.Reset ();

			// csp.constraints is the caller's vo.constrains list, so Clear empties it as well. A
			// null globalDomain turns AddToDomain and RemoveFromDomain into no-ops. Reset stopped
			// the stopwatch at zero, so the time check never fires in the rerun, and the rerun's
			// result is ignored.
			if (!foundSolution.value) {
				Log.Info ("No solution was found. Do assignment without constraints!");
				csp.constraints.Clear ();
				assignedVariables.Clear ();
				vo.globalDomain = null;
				Backtrack (assignedVariables, csp);
			}
		}

		/// <summary>
		/// Succeeds when every item has a color. Otherwise it takes the first unassigned item in
		/// list order and tries each value in its domain, recursing after each value that passes
		/// the constraints. On failure it unassigns the value and tries the next. A timeout returns
		/// false up the whole stack, and the callers above undo their assignments.
		/// </summary>
		private bool Backtrack (Dictionary<Entity, ColorId> assignedVariables, ColorItemCSP csp)
		{
			if (csp.variables.Count == assignedVariables.Count) {
				return true;
			}

			int varIdx = SelectUnassignedVariable (assignedVariables, csp.variables);
			Entity variable = csp.variables [varIdx];
			OrderDomainValues (csp.domains [varIdx]);

			// The loop runs over a copy because AssignValue and UnassignValue change
			// csp.domains[varIdx] while it runs.
			var values = new List<ColorId> (csp.domains [varIdx]);
			for(int i = 0; i < values.Count; i++) {
				ColorId value = values [i];
				if(_stopwatch.ElapsedMilliseconds > vo.timeLimit) {
					return false;
				}
				AssignValue (value, variable, assignedVariables, csp);
				if (CheckConstraints (variable, assignedVariables, csp)) {
					bool result = Backtrack (assignedVariables, csp);
					if (result) {
						return true;
					}
				}
				UnassignValue (variable, assignedVariables, csp);
			}

			// failure
			return false;
		}

		/// <summary>
		/// Each constraint sees the newly assigned item and all assignments so far. The first false
		/// rejects the assignment, and an empty list accepts it.
		/// </summary>
		private bool CheckConstraints (Entity variable, Dictionary<Entity, ColorId> assignedVariables, ColorItemCSP csp)
		{
			foreach(var constraint in csp.constraints) {
				var cv = new DistributeColorConstraints.ContraintVO {
					newVariable = variable,
					assignedVariables = assignedVariables,
					csp = csp
				};
				if (constraint (cv) == false) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Backtrack only calls this while some item is unassigned, so the -1 path is not reached
		/// from there.
		/// </summary>
		private int SelectUnassignedVariable (Dictionary<Entity, ColorId> assignedVariables, List<Entity> variables)
		{
			for (int i = 0; i < variables.Count; i++) {
				if (!assignedVariables.ContainsKey (variables [i])) {
					return i;
				}
			}
			// failure
			return -1;
		}

		/// <summary>
		/// Draws colors without replacement, weighted by round.colorSpawnPercentages. Each draw is
		/// removed from the copy, so the domain ends up holding exactly the keys of that map in a
		/// weighted random order.
		/// </summary>
		private void OrderDomainValues (List<ColorId> domain)
		{
			if (vo.useACSprobabilities == false) {
				return;
			}

			var colorQuoteCopy = new Dictionary<ColorId, int>(round.colorSpawnPercentages);
			domain.Clear ();

			int loopCount = colorQuoteCopy.Count;
			for(int i = 0; i < loopCount; i++) {
				ColorId colorId = round.GetRandomItem (colorQuoteCopy, ColorId.None, false);
				domain.Add(colorId);
				colorQuoteCopy.Remove (colorId);
			}
		}

		/// <summary>
		/// Writes the color into the item's ItemColor, marks the view for update and uses up one
		/// unit of that color's quota.
		/// </summary>
		private void AssignValue (ColorId value, Entity variable, Dictionary<Entity, ColorId> assignedVariables, ColorItemCSP csp)
		{
			_assignments++;

			// color assignment
			if (variable.HasComponent (CId.ItemColor)) {
				assignedVariables [variable] = value;
				ItemColor ic = variable.GetComponent<ItemColor> (CId.ItemColor);
				ic.id = value;
				variable.EnsureComponent (CId.UpdateViewColor);
				RemoveFromDomain (value, csp);
			} else {
				Log.Error ("UNABLE TO ASSIGN COLOR TO ITEM AT " + variable.GetComponent<BoardPosition> (CId.BoardPosition).index);
			}
		}

		/// <summary>
		/// Gives back the quota and resets the color to None. Does nothing for an item that was
		/// never recorded as assigned.
		/// </summary>
		private void UnassignValue (Entity variable, Dictionary<Entity, ColorId> assignedVariables, ColorItemCSP csp)
		{
			if (assignedVariables.ContainsKey (variable)) {
				var removedColor = assignedVariables [variable];
				AddToDomain (removedColor, csp);
				assignedVariables.Remove (variable);

				// color unassignment
				ItemColor ic = variable.GetComponent<ItemColor> (CId.ItemColor);
				ic.id = ColorId.None;
			}
		}

		/// <summary>
		/// Every item gets its own copy of the base domain and has its color reset to None before
		/// the search. Without ACS ordering, each copy is shuffled independently.
		/// </summary>
		private List<List<ColorId>> PrepareDomains ()
		{
			var domain = ChooseDomain ();
			var domains = new List<List<ColorId>> ();
			for (int i = 0; i < vo.variables.Count; i++) {
				domains.Add (new List<ColorId> (domain));
                vo.variables [i].GetComponent<ItemColor> (CId.ItemColor).id = ColorId.None;

				if (vo.useACSprobabilities == false) {
					domains [i].Shuffle ();
				}
			}

			return domains;
		}

		private List<ColorId> ChooseDomain ()
		{
			if (vo.globalDomain == null) {
				return _defaultDomain;
            } 
			var copy = new List<ColorId> ();
			foreach (var item in vo.globalDomain) {
				if (item.Value > 0) {
					copy.Add (item.Key);
				}
			}

			return copy;
		}

		/// <summary>
		/// Example: a color with quota 0 comes back to 1 and is appended to the end of every
		/// domain; at higher counts the domains are already holding it.
		/// </summary>
		private void AddToDomain (ColorId color, ColorItemCSP csp)
		{
			if(vo.globalDomain == null) {
				return;
			}

			vo.globalDomain [color]++;
			if (vo.globalDomain [color] == 1) {
				for (int i = 0; i < csp.variables.Count; i++) {
					csp.domains [i].Add (color);
				}
			}
		}

		/// <summary>
		/// Example: a quota of 2 assigned twice drops to 0, and the color is then removed from
		/// every item's domain.
		/// </summary>
		private void RemoveFromDomain (ColorId color, ColorItemCSP csp)
		{
			if(vo.globalDomain == null) {
				return;
			}

			vo.globalDomain [color]--;
			if (vo.globalDomain [color] == 0) {
				for (int i = 0; i < csp.variables.Count; i++) {
					csp.domains [i].Remove (color);
				}
			}
		}
	}
}
