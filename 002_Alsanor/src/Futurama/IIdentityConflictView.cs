/*
 * Contract for the identity conflict popup: callers assign the two choice callbacks as Action
 * properties rather than events, and set its four texts.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IIdentityConflictView : IWireableView
	{
		Action chooseCurrentId { get; set; }
		Action chooseNewId { get; set; }

		string titleText { set; }
		string infoText { set; }
		string chooseCurrentText { set; }
		string chooseNewText { set; }
	}
}
