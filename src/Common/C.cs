namespace ItemRT_Editor.Common
{
    /// <summary>
    /// Fixed data of the table file.
    /// </summary>
    public class C
    {
        /// <summary>
        /// The bytes written at 0x230 of every section block. The game's own bytes are not shipped:
        /// this is a zero-filled placeholder.
        /// </summary>
        public static byte[] sd = new byte[16];
    }
}
