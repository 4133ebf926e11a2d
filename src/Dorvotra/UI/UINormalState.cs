/*
 * Adapts synchronous screen states to UIState's callback-style transitions. Each of Enter, Exit,
 * Resume and Suspend runs the caller's onStart, clears Enable, runs the subclass's two-argument
 * overload, sets Enable again and then calls onFinish. Because all of this completes before the
 * method returns, the completion callback that UIManager passes to Exit runs inside Exit itself.
 */
using System;

namespace Dorvotra.UI
{
    public abstract class UINormalState : UIState
    {
        public abstract void Enter(UIState state, params object[] objects);
		public abstract void Exit(UIState state, params object[] objects);
		public abstract void Resume(UIState state, params object[] objects);
		public abstract void Suspend(UIState state, params object[] objects);
		
		public override void Enter(UIState state, Action onStart, Action onFinsih, params object[] objects)
		{
			if (onStart != null)
			{
				onStart();
			}
			
			// Enable stays false while the subclass runs, so UIManager rejects any transition
			// requested from inside it.
			Enable = false;
			
			// If state already lists this state as its PreState, for example when going straight
			// back by GoNext, preState keeps its old value so the two states do not name each
			// other.
			if (state != null && state.PreState != this)
            {
                preState = state;
            }
			
			Enter(state, objects);

            Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
		}

        public override void Exit(UIState state, Action onStart, Action onFinsih, params object[] objects)
        {
            if (onStart != null)
            {
                onStart();
            }

			Enable = false;

            Exit(state, objects);

			Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
        }

        /// <summary>
        /// Resume and Suspend leave preState untouched, so returning through Back keeps the
        /// existing chain.
        /// </summary>
        public override void Resume(UIState state, Action onStart, Action onFinsih, params object[] objects)
        {
            if (onStart != null)
            {
                onStart();
            }
            Enable = false;

            Resume(state, objects);

            Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
        }

        public override void Suspend(UIState state, Action onStart, Action onFinsih, params object[] objects)
        {
            if (onStart != null)
            {
                onStart();
            }
            Enable = false;

            Suspend(state, objects);

            Enable = true;

            if (onFinsih != null)
            {
                onFinsih();
            }
        }
    }
}
