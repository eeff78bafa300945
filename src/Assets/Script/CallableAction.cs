/*
 * Wraps a parameterless Action as a Boo ICallable, ignoring arguments and returning null.
 */
using System;
using Boo.Lang;

internal sealed class CallableAction : ICallable {
	private readonly Action _action;

	public CallableAction(Action action) {
		_action = action;
	}

	public object Call(object[] args) {
		// A null action makes Call do nothing.
		if(_action != null) _action();
		return null;
	}
}
