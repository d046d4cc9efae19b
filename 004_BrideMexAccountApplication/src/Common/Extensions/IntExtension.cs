namespace BrideMex.Account.Application.Common.Extensions
{
    public static class IntExtension
    {
        /// <summary>
        /// Takes a time span in seconds and converts it to second/minute/hour format.
        /// <para>626 --> 10:26</para>
        /// <para>3626 --> 01:00:26</para>
        /// <para>100180 --> 1:03:49:40</para>
        /// </summary>
        /// <param name="seconds">20, 46, 280, ...</param>
        /// <returns>00:20, 00:46, 04:40, ...</returns>
        public static string ToTimeString(this int seconds) => ToTimeString((long)seconds);

        /// <summary>
        /// Takes a time span in seconds and converts it to second/minute/hour format.
        /// <para>626 --> 10:26</para>
        /// <para>3626 --> 01:00:26</para>
        /// <para>100180 --> 1:03:49:40</para>
        /// </summary>
        /// <param name="seconds">20, 46, 280, ...</param>
        /// <returns>00:20, 00:46, 04:40, ...</returns>
        public static string ToTimeString(this uint seconds) => ToTimeString((long)seconds);

        private static string ToTimeString(long seconds)
        {
            // 100180 seconds is 1 day 3 h 49 min 40 s, which gives "1:03:49:40".
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            if (t.Days > 0)
            {
                return t.ToString(@"d\:hh\:mm\:ss");
            }
            else if (t.Hours > 0)
            {
                // Between one hour and one day, hours are shown with two digits: 3626 gives
                // "01:00:26".
                return t.ToString(@"hh\:mm\:ss");
            }
            else
            {
                // Under an hour, only minutes and seconds are shown: 46 gives "00:46".
                return t.ToString(@"mm\:ss");
            }
        }
    }
}
