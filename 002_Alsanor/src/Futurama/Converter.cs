/*
 * Component holding product names alongside integer product weights.
 */
using System;
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class Converter : FuturamaComponent
	{
		public List<string> products;
		public List<int> productWeights;
	}
}
