/*
 * Carries one progress report for a file being received or copied, and turns the byte counts into
 * a whole-number percentage.
 */
using System;

namespace JalbeZa
{
    /// <summary>
    /// 파일을 받거나 복사하는 중에 진행 상황을 알린다.
    /// </summary>
    public class CDownloadProgressChangedEventArgs : EventArgs
    {
        public string FullPath;
        public long BytesReceived;
        public long TotalBytesToReceive;

        public CDownloadProgressChangedEventArgs(string FullPath, long BytesReceived, long TotalBytesToReceive)
        {
            this.FullPath = FullPath;
            this.BytesReceived = BytesReceived;
            this.TotalBytesToReceive = TotalBytesToReceive;
        }

        /// <summary>
        /// 0에서 100 사이의 진행률
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                // This guards the division when the total is unknown or zero.
                if (TotalBytesToReceive <= 0)
                    return 0;

                // Multiplying before dividing keeps integer precision, e.g. 3000 of 12000 gives
                // 300000 / 12000 = 25; Min caps the result at 100 if more bytes than expected
                // arrive.
                return (int)Math.Min(100, BytesReceived * 100 / TotalBytesToReceive);
            }
        }
    }
}
