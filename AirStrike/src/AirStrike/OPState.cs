/*
 * Kinds of change an event reports: none, add, subtract, activate or deactivate.
 */
namespace AirStrike
{
	public enum OPState
	{
		NONE,
		ADD,
		SUBTRACT,
		ACTIVATE,
		DEACTIVATE
	}
}
