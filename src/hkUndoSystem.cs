/*
 * Whether edits of the program's data are recorded for undo.
 */
namespace LanroRen
{
    public static class hkUndoSystem
    {
        private static bool m_enabled = true;

        /// <summary>
        /// Switches undo recording on or off and returns the earlier state, so a caller can put
        /// it back.
        /// </summary>
        public static bool Enable( bool enable )
        {
            bool previous = m_enabled;
            m_enabled = enable;
            return previous;
        }
    }
}
