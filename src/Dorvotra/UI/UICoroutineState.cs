using System;
using System.Collections;
using UnityEngine;

namespace Dorvotra.UI
{
    /// <summary>
    /// This base is for states whose steps take time. Each step runs as a coroutine on the
    /// UIManager: onStart, then the step with Enable false, then onFinish.
    /// </summary>
    public abstract class UICoroutineState : UIState
    {
        /// <summary>
        /// Length of the leave animations that Exit and Suspend wait for.
        /// </summary>
        protected float animTime = 0.3f;

        public abstract IEnumerator Enter(UIState state, params object[] objects);
        public abstract IEnumerator Exit(UIState state, params object[] objects);
        public abstract IEnumerator Resume(UIState state, params object[] objects);
        public abstract IEnumerator Suspend(UIState state, params object[] objects);

        public override void Enter(UIState state, Action onStart, Action onFinish, params object[] objects)
        {
            // The same rule as UINormalState: a state that came from here does not become preState.
            if (state != null && state.PreState != this)
            {
                preState = state;
            }
            Run(Enter(state, objects), onStart, onFinish);
        }

        public override void Exit(UIState state, Action onStart, Action onFinish, params object[] objects)
        {
            Run(Exit(state, objects), onStart, onFinish);
        }

        public override void Resume(UIState state, Action onStart, Action onFinish, params object[] objects)
        {
            Run(Resume(state, objects), onStart, onFinish);
        }

        public override void Suspend(UIState state, Action onStart, Action onFinish, params object[] objects)
        {
            Run(Suspend(state, objects), onStart, onFinish);
        }

        private void Run(IEnumerator step, Action onStart, Action onFinish)
        {
            SingletonUnity<UIManager>.Instance.StartCoroutine(RunStep(step, onStart, onFinish));
        }

        private IEnumerator RunStep(IEnumerator step, Action onStart, Action onFinish)
        {
            if (onStart != null)
            {
                onStart();
            }
            Enable = false;
            yield return step;
            Enable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
