using System;

namespace Dorvotra.UI
{
    /// <summary>
    /// One screen of the state machine. Enable is false while a step runs, and the manager turns
    /// away transitions then; preState is where Back returns.
    /// </summary>
    public abstract class UIState
    {
        public bool Enable = true;

        protected UIState preState;

        public UIState PreState
        {
            get { return preState; }
        }

        public abstract string Key();

        public abstract void Enter(UIState state, Action onStart, Action onFinish, params object[] objects);

        public abstract void Exit(UIState state, Action onStart, Action onFinish, params object[] objects);

        public abstract void Resume(UIState state, Action onStart, Action onFinish, params object[] objects);

        public abstract void Suspend(UIState state, Action onStart, Action onFinish, params object[] objects);

        public virtual void Reset(bool isEnable)
        {
        }
    }
}
