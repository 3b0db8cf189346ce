/*
 * Plain data holder pairing an animal's name with its ordered list of level scene names.
 */
using System.Collections.Generic;

namespace Forestry
{
	public class Animal
	{
		public string animalName;
		public List<string> levels;

		public Animal()
		{
		}
	}
}
