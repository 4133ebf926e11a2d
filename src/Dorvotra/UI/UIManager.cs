/*
 * Holds the screen-state machine and the list of open dialogs for the UI. Screens are UIState
 * objects looked up by key in uiStateDict. GoNext moves forward by exiting the current state, or
 * by leaving it in place when isParallel is true, and then entering the next one. Back either
 * closes the topmost suggest dialog or returns to the current state's PreState through BackState,
 * which uses Suspend and Resume instead of Exit and Enter. currentState and currStateName change
 * just before the new state's Enter or Resume runs. Subclasses supply Init, which Awake calls
 * after the singleton base setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Dorvotra.UI 
{
    public abstract class UIManager : SingletonUnity<UIManager>
    {
        #region protected fields

        /// <summary>
        /// Dialogs in the order they were opened; the last entry is the one Back treats as topmost.
        /// While the list is not empty, Back does not change the screen state.
        /// </summary>
        protected List<Dialog> DialogList = new List<Dialog>();

        /// <summary>
        /// Key() of currentState, written together with it on every successful transition, so a
        /// panel reads its own state's name while its Enter or Resume runs.
        /// </summary>
        public string currStateName;

        /// <summary>
        /// The active screen state; it is null until the first transition. Transitions are refused
        /// while it reports Enable as false.
        /// </summary>
        public UIState currentState;

        /// <summary>
        /// Key-to-state table read by GetState. Nothing in this class fills it, so it must be set,
        /// for example in Init, before any key-based GoNext.
        /// </summary>
        public Dictionary<string, UIState> uiStateDict;

        /// <summary>
        /// Created by the first Toast call and reused for every later toast.
        /// </summary>
        private GameObject ToastDialogObject;

        #endregion

        #region public methods

		/// <summary>
		/// Called from Awake; subclasses build their states here.
		/// </summary>
		public abstract void Init();
		
		/// <summary>
		/// Passes this manager's CloseDialog to the dialog as its first callback so the dialog can
		/// report that it closed. A dialog already in DialogList is not opened again, so repeated
		/// calls while it is showing do nothing.
		/// </summary>
		public virtual void OpenDialog(string dialogName, Action<object> Yes, Action<object> No, params object[] objects)
		{
            // The dialog object is found or created by name through UIOjectManager, which loads it
            // from the UI/ resources folder on first use.
            Dialog dialog = SingletonUnity<UIOjectManager>.Instance.FindComponent<Dialog>(dialogName);
			if (!DialogList.Contains(dialog))
            {
                dialog.OpenDialog(CloseDialog, Yes, No, objects);
                DialogList.Add(dialog);
            }
		}

        /// <summary>
        /// Shows contents for time seconds in one shared toast panel; a second toast while one is
        /// showing re-initialises the same panel instead of stacking a new one.
        /// </summary>
        public void Toast(string contents, float time)
        {
            if (ToastDialogObject == null)
            {
                // The prefab named ToastDialog is loaded from Resources, parented to this manager
                // and reset to unit scale so the parent does not resize it.
                ToastDialogObject = GameObject.Instantiate(Resources.Load("ToastDialog")) as GameObject;
                ToastDialogObject.transform.parent = this.transform;
                ToastDialogObject.transform.localScale = Vector3.one;
            }

            // Activated on every call, not only on creation, so a panel that was deactivated since
            // the last toast shows again.
            ToastDialogObject.SetActiveRecursively(true);

            ToastDialog toastDialog = ToastDialogObject.GetComponent<ToastDialog>();
			// If the prefab has no ToastDialog component, Init is skipped but the panel is still
			// activated.
			if (toastDialog != null)
			{
				toastDialog.Init(contents, time);
			}
           
        }

        /// <summary>
        /// True while any dialog opened through OpenDialog has not yet been removed by CloseDialog.
        /// </summary>
        public bool IsHaveDialog()
        {
            return DialogList.Count != 0;
        }
		
		/// <summary>
		/// A dialog that is not in the list is ignored, so a second call for the same dialog has no
		/// effect.
		/// </summary>
		public virtual void CloseDialog(Dialog dialog)
		{
			if (DialogList.Contains(dialog))
			{
				DialogList.Remove(dialog);
			}
		}
		
		#endregion

		#region implemented abstract members of Singleton

		protected override void Awake()
		{
			base.Awake();

            // Init runs after the singleton base setup, once per manager instance.
            Init();
        }

        #endregion

        #region Getter
        /// <summary>
        /// 得到界面状态通过key
        /// </summary>
        /// <param name="key">状态名字</param>
        /// <returns>界面状态</returns>
        public virtual UIState GetState(string key)
        {
            // TryGetValue leaves uiNextState null for an unknown key, so GoNext with a missing key
            // does nothing. A null key throws from the dictionary.
            UIState uiNextState = null;
            uiStateDict.TryGetValue(key, out uiNextState);

            return uiNextState;
        }
        #endregion
        /// <summary>
        /// 进入下一个界面
        /// </summary>
        /// <param name="key">状态名字</param>
        /// <param name="objects">object切换参数传递</param>
        public virtual void GoNext(string key, params object[] objects)
        {
            // Not parallel, so the current state is exited before the new one enters.
            UIState uiNextState = GetState(key);
            GoNext(uiNextState, objects);
        }

        /// <summary>
        /// 进入下一个界面
        /// </summary>
		/// <param name="key">状态名字</param>
        /// <param name="isParallel">是否需要保留在堆栈里</param>
		/// <param name="objects">object切换参数传递</param>
        public virtual void GoNext(string key, bool isParallel, params object[] objects)
        {
            // A bool second argument selects this overload (isParallel) rather than the params
            // overload, because a bool-to-bool conversion beats bool-to-object.
            UIState uiNextState = GetState(key);
            GoNext(uiNextState, isParallel, objects);
        }

        /// <summary>
        /// 进入下一个界面
        /// </summary>
        /// <param name="uiNextState">状态名字</param>
        /// <param name="isParallel">是否需要保留在堆栈里</param>
        /// <param name="objects">object切换参数传递</param>
        public virtual void GoNext(UIState uiNextState, bool isParallel, params object[] objects)
        {
            // No transition callbacks are passed.
            GoNext(uiNextState, isParallel, null, null, null, null, objects);
        }

        /// <summary>
        /// 进入下一个界面
        /// </summary>
        /// <param name="uiNextState">状态名字</param>
        /// <param name="objects">object切换参数传递</param>
        public virtual void GoNext(UIState uiNextState, params object[] objects)
        {
            // No transition callbacks are passed, and the move is not parallel.
            GoNext(uiNextState, false, null, null, null, null, objects);
        }
        /// <summary>
        /// 返回上个界面
        /// </summary>
        /// <param name="objects">object切换参数传递</param>
        public virtual void Back(params object[] objects)
        {
            // Open dialogs take priority: while one or more dialogs are open, Back never changes
            // the screen state.
            if (DialogList.Count == 0)
            {
                // Nothing happens on a screen that has no PreState.
                if (currentState != null && currentState.PreState != null)
                {
                    // Going back is always non-parallel, so the current state is suspended before
                    // PreState resumes.
                    BackState(currentState.PreState, false, objects);
                }
            }
            else
            {
                Dialog dialog = DialogList[DialogList.Count - 1];
                // Only the topmost dialog is examined, and Back closes it only if it is SUGGEST.
                // Any other dialog type on top makes Back do nothing.
                if (dialog.dialogType == Dialog.DialogType.SUGGEST)
                {
                    dialog.CloseDialog();
                }
            }
        }
        #region Update
        public virtual void Update()
        {
            // Escape, which Unity also raises for the Android back key, calls Back unless
            // MainGuideManager reports that the guide is running.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!MainGuideManager.Instance.isGuideIng)
                {
                    Back();
                }
            }
        } 

        #endregion

        #region Back方法
        /// <summary>
        /// 返回前一个界面
        /// </summary>
        /// <param name="uiNextState">状态</param>
        /// <param name="isParallel">是否需要保留在堆栈里</param>
        /// <param name="objects">object切换参数传递</param>
        public virtual void BackState(UIState uiNextState, bool isParallel, params object[] objects)
        {
            // Uses the same guards and flow as the full GoNext, but calls Resume and Suspend
            // instead of Enter and Exit, and takes no caller callbacks.
            if (currentState != uiNextState && uiNextState != null && uiNextState.Enable)
            {
                if (currentState == null || currentState.Enable)
                {
                    if (isParallel)
                    {
                        if (uiNextState != null)
                        {
                            UIState preState = currentState;
                            currStateName = uiNextState.Key();
                            currentState = uiNextState;
                            uiNextState.Resume(preState, null, null, objects);
                        }
                    }
                    else
                    {
                        if (currentState != null)
                        {
                            currentState.Suspend(uiNextState, null, () =>
                            {
                                if (uiNextState != null)
                                {
                                    UIState preState = currentState;
                                    currStateName = uiNextState.Key();
                                    currentState = uiNextState;
                                    uiNextState.Resume(preState, null, null, objects);
                                }
                            }, objects);
                        }
                        else
                        {
                            if (uiNextState != null)
                            {
                                UIState preState = currentState;
                                currStateName = uiNextState.Key();
                                currentState = uiNextState;
                                uiNextState.Resume(preState, null, null, objects);
                            }
                        }

                    }
                }
            }
        } 
        #endregion

        #region 进入下一个界面
        /// <summary>
        /// 进入下一个界面
        /// </summary>
        /// <param name="uiNextState">状态</param>
        /// <param name="isParallel">是否需要保留在堆栈里</param>
        /// <param name="onPreStart">退出时监听任务</param>
        /// <param name="onPreFinish">退出时监听任务</param>
        /// <param name="onStart">进入时监听任务</param>
        /// <param name="onFinish">进入时监听任务</param>
        /// <param name="objects">object切换参数传递</param>
        public virtual void GoNext(UIState uiNextState, bool isParallel, Action onPreStart, Action onPreFinish, Action onStart, Action onFinish, params object[] objects)
        {
            // The target must be non-null, different from currentState and enabled, and the
            // current state, if any, must be enabled. UINormalState clears Enable while a
            // transition runs, so a request made during that time is dropped, not queued.
            if (currentState != uiNextState && uiNextState != null && uiNextState.Enable)
            {
                if (currentState == null || currentState.Enable)
                {
                    // Parallel: the current state gets no Exit call and stays as it is; it only
                    // becomes the preState argument. Example: GoNext("UIPause", true) from the
                    // main menu leaves the menu untouched, sets currStateName to "UIPause" and
                    // enters the pause state with the menu as its previous state.
                    if (isParallel)
                    {
                        if (uiNextState != null)
                        {
                            UIState preState = currentState;
                            currStateName = uiNextState.Key();
                            currentState = uiNextState;
                            uiNextState.Enter(preState, onStart, onFinish, objects);
                        }
                    }
                    else
                    {
                        if (currentState != null)
                        {
                            // The switch to uiNextState happens inside the completion callback
                            // given to Exit. For a state whose Exit finishes later, currentState
                            // still points to the old state until then, and preState is read when
                            // the callback runs.
                            currentState.Exit(uiNextState, onPreStart, () =>
                            {
                                // onPreFinish runs before the new state's Enter, so it still sees
                                // the old state as current.
                                if (onPreFinish != null)
                                {
                                    onPreFinish();
                                }
                                if (uiNextState != null)
                                {
                                    UIState preState = currentState;
                                    currStateName = uiNextState.Key();
                                    currentState = uiNextState;
                                    uiNextState.Enter(preState, onStart, onFinish, objects);
                                }
                            }, objects);
                        }
                        else
                        {
                            // First transition: there is nothing to exit, so the state enters
                            // directly with a null previous state.
                            if (uiNextState != null)
                            {
                                UIState preState = currentState;
                                currStateName = uiNextState.Key();
                                currentState = uiNextState;
                                uiNextState.Enter(preState, onStart, onFinish, objects);
                            }
                        }
                    }
                }
            }
        }
        #endregion

    }
}
