using System;

namespace GaldeDex.MVVM
{
    /// <summary>
    /// Holds an action back while a Defer scope is open; when the outermost scope closes, the
    /// action runs once if it is to run on end.
    /// </summary>
    public class DeferredAction : IDeferrable
    {
        private readonly bool _executeOnEnd;
        private readonly Action _action;
        private int _count;

        public DeferredAction(bool executeOnEnd, Action action)
        {
            _executeOnEnd = executeOnEnd;
            _action = action;
        }

        public void BeginDefer()
        {
            _count++;
        }

        public void EndDefer()
        {
            if (_count > 0 && --_count == 0 && _executeOnEnd)
                _action();
        }

        public IDisposable Defer()
        {
            BeginDefer();
            return new Scope(this);
        }

        private sealed class Scope : IDisposable
        {
            private DeferredAction _owner;

            public Scope(DeferredAction owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                _owner?.EndDefer();
                _owner = null;
            }
        }
    }
}
