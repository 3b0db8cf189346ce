/*
 * A LocalizationSprite subclass with no members of its own.
 */
using Telravo;

namespace Forestry
{
		public class LocalizationUIImages : LocalizationSprite
		{
		}
}
