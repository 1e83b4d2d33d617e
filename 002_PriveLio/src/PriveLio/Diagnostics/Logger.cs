/*
 * Named only by the Logger alias of EffectManager; nothing calls it.
 */
namespace PriveLio.Diagnostics
{
	public static class Logger
	{
	}
}
