/*
 * Immutable carrier of one log entry, filled once by a constructor and read through getters.
 */
using System;

namespace Utils
{
    /// <summary>
    /// One entry for the ErrMsg.LogError handler: its type tag, text, duration and object id.
    /// </summary>
    public class LogErrorEventArgs : EventArgs
    {
        private string m_ObjType;
        private string m_Message;
        private int m_Duration;
        private int m_ObjId;

        public string ObjType { get { return m_ObjType; } }
        public string Message { get { return m_Message; } }
        public int Duration { get { return m_Duration; } }
        public int ObjId { get { return m_ObjId; } }

        /// <summary>
        /// Short form for entries with no duration or object id; both read back as 0.
        /// </summary>
        public LogErrorEventArgs(string _ObjType, string _Message)
            : this(_ObjType, _Message, 0, 0)
        {
        }

        /// <summary>
        /// Full form for entries that carry a duration and an object id; the _Notes argument is
        /// what Message returns.
        /// </summary>
        public LogErrorEventArgs(string _ObjType, string _Notes, int _Duration, int _obj_id)
        {
            m_ObjType = _ObjType;
            m_Message = _Notes;
            m_Duration = _Duration;
            m_ObjId = _obj_id;
        }
    }
}
