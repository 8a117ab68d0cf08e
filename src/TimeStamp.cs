/*
 * Returns seconds since the Unix epoch by subtracting the epoch's ticks and dividing by 10,000,000
 * ticks per second, truncating any fraction.
 */
using System;

public class TimeStamp {
    /// <summary>
    /// Uses local wall-clock time, so it differs from UTC by the zone offset: at UTC+7 it is 25200
    /// larger.
    /// </summary>
    public static long Now {
        get {
            long sec = DateTime.Now.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
            sec /= 10000000;

            return sec;
        }
    }

    /// <summary>
    /// Local midnight, so at 10:30 local time it is 37800 less than Now.
    /// </summary>
    public static long Today {
        get {
            long sec = DateTime.Today.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
            sec /= 10000000;

            return sec;
        }
    }

    public static long UTC {
        get {
            long sec = DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
            sec /= 10000000;

            return sec;
        }
    }

    /// <summary>
    /// Today's local midnight plus 86400 seconds; Yesterday subtracts the same amount.
    /// </summary>
    public static long Tomorrow {
        get {
            long sec = DateTime.Today.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
            sec /= 10000000;

            sec += 86400;

            return sec;
        }
    }

    public static long Yesterday {
        get {
            long sec = DateTime.Today.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
            sec /= 10000000;

            sec -= 86400;

            return sec;
        }
    }
}
