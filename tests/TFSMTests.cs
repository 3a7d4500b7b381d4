/*
 * Tests the state machine singleton with stub states that log entering and leaving into a shared
 * list. States are registered per client, either by instance or by client type and state name.
 * SetState switches directly, while Execute runs the current state's logic and switches to the
 * type it returns. Registering by typeof(Registering) changes what a Registering instance gets,
 * and the singleton keeps registrations, so each test uses its own client class.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class TFSMTests
{
    /// <summary>
    /// The list is static and outlives a test; the switching test clears it after registering.
    /// </summary>
    static readonly List<string> calls = new List<string>();

    class Client : ITFSMClient
    {
        public TFSMState CurrentState { get; set; }
        public TFSMState PreviousState { get; set; }
    }

    class Switching : Client { }

    class Registering : Client { }

    class Idle : TFSMState
    {
        /// <summary>
        /// Idle always hands over to Busy on execute.
        /// </summary>
        public override Type ExecuteStateLogic(ITFSMClient obj) { return typeof(Busy); }
        public override void PrepareToExecute(ITFSMClient obj) { calls.Add("enter Idle"); }
        public override void ExecutionDone(ITFSMClient obj) { calls.Add("leave Idle"); }
    }

    class Busy : TFSMState
    {
        /// <summary>
        /// Returning null keeps the machine in Busy, so the second Execute adds no calls.
        /// </summary>
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
        public override void PrepareToExecute(ITFSMClient obj) { calls.Add("enter Busy"); }
    }

    class Stray : TFSMState
    {
        /// <summary>
        /// Stray is never registered, so switching to it must be ignored.
        /// </summary>
        public override Type ExecuteStateLogic(ITFSMClient obj) { return null; }
    }

    [Fact]
    public void RegisteringTwiceKeepsTheFirstStateAndAnotherTypeReplacesIt()
    {
        Registering client = new Registering();
        Idle idle = TFSM.Instance.RegisterState<Idle>(client);
        Assert.Equal(typeof(Idle).ToString(), idle.StateName);
        // Registering the same type again returns null and keeps the first instance.
        Assert.Null(TFSM.Instance.RegisterState<Idle>(client));
        Assert.Same(idle, TFSM.Instance.GetState(client, typeof(Idle)));

        // This registration under Idle's name replaces Idle with Busy for the client's type.
        Busy busy = TFSM.Instance.RegisterState<Busy>(typeof(Registering), typeof(Idle).ToString());
        Assert.Same(busy, TFSM.Instance.GetState(client, typeof(Idle).ToString()));
        Assert.Null(TFSM.Instance.GetState(client, typeof(Idle)) as Idle);
    }

    [Fact]
    public void SwitchingLeavesTheOldStateBeforeEnteringTheNewAndExecuteFollowsTheReturnedType()
    {
        Switching client = new Switching();
        TFSM.Instance.RegisterState<Idle>(client);
        TFSM.Instance.RegisterState<Busy>(client);
        calls.Clear();

        // From no current state, SetState only enters Idle and leaves nothing.
        TFSM.Instance.SetState(client, typeof(Idle));
        TFSM.Instance.Execute(client);
        Assert.Equal(new[] { "enter Idle", "leave Idle", "enter Busy" }, calls);
        Assert.IsType<Busy>(client.CurrentState);
        Assert.IsType<Idle>(client.PreviousState);

        TFSM.Instance.Execute(client);
        Assert.IsType<Busy>(client.CurrentState);
        Assert.Equal(3, calls.Count);
    }

    [Fact]
    public void AnUnknownStateLeavesTheClientWhereItIs()
    {
        Client client = new Client();
        TFSM.Instance.RegisterState<Busy>(client);
        TFSM.Instance.SetState(client, typeof(Busy));
        TFSMState before = client.CurrentState;

        TFSM.Instance.SetState(client, typeof(Stray));
        // A null type is ignored just like an unregistered one.
        TFSM.Instance.SetState(client, null);
        Assert.Same(before, client.CurrentState);
        Assert.Null(TFSM.Instance.GetState(client, "nothing"));
    }
}
