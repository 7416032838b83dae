/*
 * Carries cumulative download byte counts and derives a whole-number percentage from them.
 */
using System;

namespace Peldedex.UI
{
    public class UpdateProgessEventArgs : EventArgs
    {
        public int ProgressPercentage
        {
            get
            {
                // Integer division truncates, so 1500 of 2048 bytes gives 150000 / 2048 = 73; a
                // zero total yields 0.
                int progressPercentage = TotalBytes == 0 ? 0 : Convert.ToInt32(BytesRead * 100 / TotalBytes);
                return progressPercentage;
            }
        }

        public long BytesRead;
        public long TotalBytes;
    }
}
