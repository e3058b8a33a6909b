/*
 * Handles an activated color-solving item. It clears its marker, hits the item, and dispatches
 * solveColors with the activated color and an empty index list. It then shows a lightning bolt
 * over the indices the signal filled, using the color read back from the wrapper, and plays the
 * rainbow sound.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class ColorSolvingSystem : ColorHandlingSystem
	{
		public ColorSolvingSystem() { }
		
		[Inject]
		public SolveColorsSignal solveColors { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ShowLightningBoltEffectSignal showLightningBoltEffect { get; set; }

		protected override int[] GetTypeIds()
		{
			return new int[] { CId.BoardPosition, CId.ColorSolving, CId.Activated };
		}

		protected override void Process(Entity item)
		{
			item.RemoveComponent(CId.ColorSolving);
			HitItem(item);

			ColorId color = GetColorId(item);
			var affectedIndices = new List<int>();
			// The color goes in a ReturnValue so it can be read back after dispatch.
			ReturnValue<ColorId> colorReturn = new ReturnValue<ColorId>{value = color};

			solveColors.Dispatch(colorReturn, affectedIndices);
			
			// From here on, the color is whatever the wrapper holds after solveColors, which need
			// not be the activated color.
			color = colorReturn.value;
			
			showLightningBoltEffect.Dispatch(ItemEventId.Activated,item, affectedIndices, color);
			PlaySound itemRainbowSound = item.AddComponent<PlaySound>(CId.PlaySound);
			itemRainbowSound.audioId = AudioId.Rainbow;
		}
	}
}
