/*
 * Runs one-time start-up of the assembly resolver, so that repeated or concurrent calls to
 * Initialize do the work only once.
 */
using System.Threading;

namespace LibZ.Injected
{
    internal class LibZInitializer
    {
        static int _initialized;

        public static void Initialize()
        {
            // Atomically swaps 0 for 1; only the first caller gets 0 back and goes on, and every
            // later caller returns here.
            if (Interlocked.CompareExchange(ref _initialized, 1, 0) != 0)
                return;
            InitializeAsmZ();
            InitializeLibZ();
            InitializeDecoders();
        }
        private static void InitializeAsmZ()
        {
            AsmZResolver.Initialize();
        }
        private static void InitializeLibZ()
        {
        }

        private static void InitializeDecoders()
        {
        }
    }
}
