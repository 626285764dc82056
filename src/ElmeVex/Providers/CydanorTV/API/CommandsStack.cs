/*
 * Holds a shared list of ApiCommand objects behind an AutoResetEvent used as a lock, so several
 * threads can add and take commands. Push appends and Pop takes from the front, giving first-in
 * first-out order, while InsertToFirst lets a command go ahead of everything queued.
 */
using System.Collections.Generic;
using System.Threading;

namespace ElmeVex.Providers.CydanorTV.API
{
    internal class CommandsStack
    {
        /// <summary>
        /// Milliseconds each call waits for the lock. On timeout the call does nothing: Push drops
        /// the command, Pop returns null and IsEmpty reports true.
        /// </summary>
        private const int TimeOut = 5000;

        internal void Push(ApiCommand cmd)
        {
            if(m_StackLock.WaitOne(TimeOut))
            {
                m_Stack.Add(cmd);
                m_StackLock.Set();
            }
        }

        internal void InsertToFirst(ApiCommand cmd)
        {
            if(m_StackLock.WaitOne(TimeOut))
            {
                m_Stack.Insert(0, cmd);
                m_StackLock.Set();
            }
        }

        internal ApiCommand Pop()
        {
            ApiCommand cmd = null;
            if(m_StackLock.WaitOne(TimeOut))
            {
                if(m_Stack.Count > 0)
                {
                    cmd = m_Stack[0];
                    m_Stack.RemoveAt(0);
                }
                m_StackLock.Set();
            }
            return cmd;
        }

        internal bool IsEmpty()
        {
            bool empty = true;
            if(m_StackLock.WaitOne(TimeOut))
            {
                empty = (m_Stack.Count == 0);
                m_StackLock.Set();
            }
            return empty;
        }

        internal void Clear()
        {
            if(m_StackLock.WaitOne(TimeOut))
            {
                m_Stack.Clear();
                m_StackLock.Set();
            }
        }

        private List<ApiCommand> m_Stack = new List<ApiCommand>();
        /// <summary>
        /// Starts signalled so the first WaitOne succeeds. Every successful wait must be followed
        /// by Set, or all later calls time out.
        /// </summary>
        private AutoResetEvent m_StackLock = new AutoResetEvent(true);

    }
}
