/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace Mitavan.Invoker
{
	class WrapperGenerator
	{
		public WrapperGenerator()
		{
		}
	}
}
