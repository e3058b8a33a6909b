using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// First-time world map tutorial: a drag hint until the map is dragged from the first level node
	/// to the second, then a click hint on the second node. Nodes count as reached while the map
	/// camera sees them.
	/// </summary>
	public class WorldMapTutorialView : MediatableView, IWorldMapTutorialView
	{
		public enum TutorialStep
		{
			Idle,
			Drag,
			DragToClick,
			Click,
			Complete
		}

		public Transform firstNode;
		public Transform secondNode;
		public Camera mapCamera;
		public GameObject dragHint;
		public GameObject clickHint;

		public event Action onClicked = () => { };

		public bool isSetup { get; private set; }

		public void Setup()
		{
			if (mapCamera == null)
			{
				mapCamera = Camera.main;
			}
			SetTutorialStep(TutorialStep.Idle);
			isSetup = true;
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		public void SetTutorialStep(TutorialStep step)
		{
			dragHint.SetActive(step == TutorialStep.Drag || step == TutorialStep.DragToClick);
			clickHint.SetActive(step == TutorialStep.Click);
		}

		public bool HasReachedSecondNode()
		{
			return IsVisible(secondNode);
		}

		public bool HasLeftFirstNode()
		{
			return !IsVisible(firstNode);
		}

		/// <summary>
		/// The second node is left when the map has moved past it, beyond the far edge.
		/// </summary>
		public bool HasLeftSecondNode()
		{
			return mapCamera != null && mapCamera.WorldToViewportPoint(secondNode.position).y < 0f;
		}

		/// <summary>
		/// Called by the click area on the second node.
		/// </summary>
		public void OnClick()
		{
			onClicked();
		}

		private bool IsVisible(Transform node)
		{
			if (mapCamera == null || node == null)
			{
				return false;
			}
			var point = mapCamera.WorldToViewportPoint(node.position);
			return point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f;
		}
	}
}
