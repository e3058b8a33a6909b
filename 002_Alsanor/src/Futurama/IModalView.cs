/*
 * Contract for a modal dialog: it is initialised with a list of dialog entries, raises next,
 * remove and dialog-finished events, and has settable skip text.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface IModalView : IWireableView
	{
		event System.Action onNext;
		event System.Action onRemoveModal;
		event System.Action dialogFinishedAction;

		void InitializeDialog(List<ModalView.ModalDialogViewData> newDialog);

		void SetSkipText(string text);
	}
}
