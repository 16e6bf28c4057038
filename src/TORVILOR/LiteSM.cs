/*
 * Runs a small state machine. States are registered by name together with enter and update
 * callbacks. Setting NextState only records a request. The next Update performs the switch and
 * calls onEnter; later Updates call onUpdate until another switch is requested.
 */
using System.Collections.Generic;

namespace TORVILOR
{
	public delegate void LiteStateCallback (LiteState state);

	/// <summary>
	/// 一个状态：进入时调用一次onEnter，之后每次Update调用onUpdate
	/// </summary>
	public class LiteState
	{
		public LiteSM Performer { get; private set; }
		internal LiteStateCallback onEnter;
		internal LiteStateCallback onUpdate;

		internal LiteState (LiteSM performer, LiteStateCallback enter, LiteStateCallback update)
		{
			Performer = performer;
			onEnter = enter;
			onUpdate = update;
		}
	}

	/// <summary>
	/// 轻量状态机：设置NextState后，在之后的Update中切换并调用新状态的onEnter，
	/// 从下一次Update起调用其onUpdate。未注册的状态名（如"None"）表示空闲。
	/// </summary>
	public class LiteSM
	{
		protected Dictionary<string, LiteState> mStates = new Dictionary<string, LiteState> ();
		protected LiteState mCurrent = null;
		protected string mNextState = null;
		protected bool mHasNextState = false;

		/// <summary>
		/// Setting the same name again still switches, so that state's onEnter runs once more.
		/// </summary>
		public string NextState {
			set {
				mNextState = value;
				mHasNextState = true;
			}
		}

		public void Add (string name, LiteStateCallback onEnter, LiteStateCallback onUpdate = null)
		{
			// Registering an existing name replaces that state. A state already current keeps its
			// old callbacks until it is entered again.
			mStates [name] = new LiteState (this, onEnter, onUpdate);
		}

		public void Update (float deltaTime)
		{
			if (mHasNextState) {
				mHasNextState = false;
				// An unregistered name sets mCurrent to null, which leaves the machine idle. A
				// null name makes TryGetValue throw ArgumentNullException.
				mStates.TryGetValue (mNextState, out mCurrent);
				// onUpdate is skipped on the Update that enters a state, because this branch
				// excludes the else.
				if (mCurrent != null && mCurrent.onEnter != null) mCurrent.onEnter (mCurrent);
			} else if (mCurrent != null && mCurrent.onUpdate != null) {
				mCurrent.onUpdate (mCurrent);
			}
		}
	}
}
