/*
 * Implements the mediatable-view contract with no scene object: CreateSubView returns another
 * instance of this class, Init and Remove do nothing, and viewId, the sub-view removal methods and
 * Mediate throw NotSupportedException.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class HeadlessMediatableView : IMediatableView
	{
		public event Action<IMediatableView> mediate;
		public event Action cleanUp;

		public string viewId
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public Type GetViewType()
		{
			return GetType();
		}

		public void RemoveSubView(string path)
		{
			throw new NotSupportedException();
		}

		public void RemoveAllSubViews()
		{
			throw new NotSupportedException();
		}

		public void Mediate(IMediatableView view)
		{
			throw new NotSupportedException();
		}

		public IMediatableView CreateSubView(string prefabId)
		{
			return new HeadlessMediatableView();
		}

		public string prefabId { get; set; }

		public void Init()
		{
		}

		public void Remove()
		{
		}
	}
}
