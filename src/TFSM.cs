/*
 * Shared finite-state-machine registry that stores states per client type, keyed first by the
 * client type's ToString and then by a state name that defaults to the state type's ToString.
 * Clients must register their states before calling Execute or SetState, because the outer lookup
 * uses the Dictionary indexer, which throws for an unregistered client type. Execute asks the
 * client's current state for the next state type. SetState then runs the old state's
 * ExecutionDone, records PreviousState and calls the new state's PrepareToExecute.
 */
using System;
using System.Collections.Generic;

public class TFSM
{

    private class StatesDictionary : Dictionary<string, object>
    {
    }

    /// <summary>
    /// Created lazily on first access to Instance, so all callers share one registry.
    /// </summary>
    static TFSM instance;

    StatesDictionary states = new StatesDictionary();

    public static TFSM Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TFSM();
            }

            return instance;
        }
    }

    public void Execute(ITFSMClient client)
    {
        if (client.CurrentState != null)
        {
            StatesDictionary StateList = (StatesDictionary)states[client.GetType().ToString()];
            if(StateList == null) return;
            // A null or unregistered type yields a null state, which SetState ignores, so the
            // client stays where it is; returning the current state's own type re-runs its
            // ExecutionDone and PrepareToExecute.
            System.Type nextStateType = client.CurrentState.ExecuteStateLogic(client);
            TFSMState nextState = GetState(client, nextStateType);
            SetState(client, nextState);
        }
    }

    public void SetState(ITFSMClient client, Type stateType)
    {
        if (stateType == null) return;
        SetState(client, GetState(client, stateType));
    }

    void SetState(ITFSMClient client, TFSMState state)
    {
        StatesDictionary stateList = (StatesDictionary)states[client.GetType().ToString()];
        if(stateList == null) return;
        // ContainsValue requires the instance to be one registered for this client's type, not
        // just any TFSMState.
        if (client != null && state != null && stateList.ContainsValue(state))
        {
            if (client.CurrentState != null)
            {
                client.CurrentState.ExecutionDone(client);
            }
            client.PreviousState = client.CurrentState;
            client.CurrentState = state;
            client.CurrentState.PrepareToExecute(client);
        }
    }

    public StateType RegisterState<StateType>(ITFSMClient client) where StateType : TFSMState, new()
    {
        return (RegisterState<StateType>(client.GetType(), typeof(StateType).ToString()));
    }

    private StateType RegisterState<StateType>(ITFSMClient client, string stateName) where StateType : TFSMState, new()
    {
        return (RegisterState<StateType>(client.GetType(), stateName));
    }

    public StateType RegisterState<StateType>(Type clientType) where StateType : TFSMState, new()
    {
        return (RegisterState<StateType>(clientType, typeof(StateType).ToString()));
    }

    public StateType RegisterState<StateType>(Type clientType, string stateName) where StateType : TFSMState, new()
    {

        if (!states.ContainsKey(clientType.ToString()))
        {
            states.Add(clientType.ToString(), new StatesDictionary());
        }

        StatesDictionary stateList = (StatesDictionary)states[clientType.ToString()];
        // Registering the same name with the same type returns null and keeps the existing
        // instance, so a second RegisterState<A>(t) returns null; the same name with a different
        // type replaces the old entry.
        if (stateList.ContainsKey(stateName))
        {
            if (stateList[stateName].GetType().Equals(typeof(StateType)))
            {
                return default(StateType); // To avoid re-registering the same state
            }
            stateList.Remove(stateName);
        }

        StateType newState = new StateType();
        newState.StateName = stateName;
        stateList.Add(stateName, newState);

        return (newState);
    }

    public TFSMState GetState(ITFSMClient client, Type stateType)
    {
        if (client == null || stateType == null) return null;
        return (GetState(client, stateType.ToString()));
    }

    public TFSMState GetState(ITFSMClient client, string stateName)
    {
        if (client == null || stateName == null || stateName == string.Empty) return null;
        StatesDictionary stateList = (StatesDictionary)states[client.GetType().ToString()];
        if (stateList == null || stateName == null || stateList.ContainsKey(stateName) == false) return null;
        return (stateList[stateName] as TFSMState);
    }

    public TFSMState GetState(Type clientType, Type stateType)
    {
        if (clientType == null || stateType == null) return null;
        string stateName = stateType.ToString();
        // Looks up by the state type's ToString, so a state registered under a custom name is not
        // found here or by GetState(client, Type).
        StatesDictionary stateList = (StatesDictionary)states[clientType.ToString()];
        if (stateList == null || stateList.ContainsKey(stateName) == false) return null;
        return (stateList[stateName] as TFSMState);
    }
}
