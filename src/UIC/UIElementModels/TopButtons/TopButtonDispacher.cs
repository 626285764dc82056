/*
 * Chooses at most one active button among the attached ones: the first in attach order whose raw
 * enabled flag is set and which is not used by another button. Attach, Detach and each button
 * state change call UpdateActive. UpdateActive swaps the active reference under a lock, then
 * notifies the old and new active buttons outside it. Those notifications can change button state
 * and call back in; calls made while an update runs only set a pending flag, and the running loop
 * repeats until no further pass is requested.
 */
using System.Collections.Generic;

namespace UIC.UIElementModels.TopButtons
{
    public class TopButtonDispacher
    {
        private readonly List<TopButtonBase> _Items = new List<TopButtonBase>();
        private TopButtonBase _Active;
        private bool _bUpdating;
        private bool _bNeedUpdate;
        private readonly object _Sync = new object();

        public TopButtonBase Active
        {
            get
            {
                lock (_Sync)
                {
                    return _Active;
                }
            }
        }

        public void Attach(TopButtonBase button)
        {
            bool bNeedUpdate = false;
            lock (_Sync)
            {
                if (_Items.Contains(button))
                    return;
                _Items.Add(button);
                // The first button becomes active directly, with no update pass; when one is
                // already active, an update re-evaluates the choice.
                bNeedUpdate = _Active != null;
                if (_Active == null)
                {
                    _Active = button;
                }
            }

            if (bNeedUpdate)
            {
                UpdateActive();
            }
        }

        public void Detach(TopButtonBase button)
        {
            if (button == null)
                return;
            lock (_Sync)
            {
                // Unknown buttons are ignored; removing the active one clears it so the update can
                // pick a replacement.
                if (!_Items.Remove(button))
                    return;
                if (_Active == button)
                {
                    _Active = null;
                }
            }

            UpdateActive();
        }

        internal bool IsActive(TopButtonBase button)
        {
            // Read without taking the lock, so it sees the last stored reference.
            return object.ReferenceEquals(_Active, button);
        }

        internal void OnItemStateChanged(TopButtonBase button)
        {
            UpdateActive();
        }

        private TopButtonBase FindActiveLocked()
        {
            // Caller must hold _Sync; list order decides priority.
            foreach (TopButtonBase item in _Items)
            {
                if (item.IsDispacherWantsVisible)
                {
                    return item;
                }
            }
            return null;
        }

        private void UpdateActive()
        {
            lock (_Sync)
            {
                // A pass is already running, on this thread or another, so it is asked to repeat
                // once more instead of running concurrently.
                if (_bUpdating)
                {
                    _bNeedUpdate = true;
                    return;
                }
                _bUpdating = true;
            }

            try
            {
                while (true)
                {
                    TopButtonBase oldActive;
                    TopButtonBase newActive;

                    lock (_Sync)
                    {
                        _bNeedUpdate = false;
                        oldActive = _Active;
                        newActive = FindActiveLocked();
                        _Active = newActive;
                    }

                    // The old button is told first, then the new one, and only when the reference
                    // actually changed; these callbacks run outside the lock because they can
                    // re-enter this class.
                    if (!object.ReferenceEquals(oldActive, newActive))
                    {
                        if (oldActive != null)
                        {
                            oldActive.OnDispacherActiveChanged(false);
                        }
                        if (newActive != null)
                        {
                            newActive.OnDispacherActiveChanged(true);
                        }
                    }

                    lock (_Sync)
                    {
                        if (!_bNeedUpdate)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally, so an exception from a callback does not leave every later
                // update deferred.
                lock (_Sync)
                {
                    _bUpdating = false;
                }
            }
        }
    }
}
