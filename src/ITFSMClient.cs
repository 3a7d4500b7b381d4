/// <summary>
/// An object driven by TFSM; TFSM reads and sets its current state and remembers the one before.
/// </summary>
public interface ITFSMClient
{
	TFSMState CurrentState { get; set; }
	TFSMState PreviousState { get; set; }
}
