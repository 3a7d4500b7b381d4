/*
 * Base class for TFSM states: ExecuteStateLogic returns the next state's type, and the two virtual
 * hooks run when TFSM enters or leaves the state.
 */
using System;

public abstract class TFSMState
{
    private string stateName;

    public abstract Type ExecuteStateLogic(ITFSMClient obj);

    public string StateName
    {
        get { return (stateName); }
        set { stateName = value; }
    }
    public virtual void PrepareToExecute(ITFSMClient obj) { }
    public virtual void ExecutionDone(ITFSMClient obj) { }
}
