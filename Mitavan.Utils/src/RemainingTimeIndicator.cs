/*
 * Estimates a running task's progress from wall-clock time alone. SetStarted records the start
 * moment and SetEstimatedTotal supplies the expected duration. The elapsed, remaining and
 * fraction-done properties are recomputed on each read by comparing DateTime.Now with those two
 * values. Call SetStarted before reading them; otherwise StartTime is DateTime.MinValue and
 * elapsed time counts every tick since then.
 */
using System;
using System.Text;

namespace Mitavan.Utils
{
    namespace Data
    {
        public class RemainingTimeIndicator
        {
            public DateTime StartTime { get; private set; }

            public TimeSpan EstimatedTotalTime { get; private set; }

            public string Description { get; private set; }

            public string LogFilePath { get; set; }

            public StatusIndicator StatusForTask { get; set; }

            public RemainingTimeIndicator()
            {
            }

            public void SetStarted(string description = null)
            {
                Description = description;
                StartTime = DateTime.Now; 
            }

            public void SetEstimatedTotal(TimeSpan estimatedTotalTime)
            {
                EstimatedTotalTime = estimatedTotalTime;
            }

            public string GetEstimatedCompletedInString()
            {
                StringBuilder str = new StringBuilder();
                TimeSpan remaining = EstimatedRemainingTime;
                // Adds the remaining ticks to the current local time to get the expected finishing
                // clock time: 90 seconds remaining at 10:00 shows 10:01.
                DateTime endTime = DateTime.Now.AddTicks(remaining.Ticks);
                str.Append("Estimated completed in " + DateTimeUtils.GetSpanInClosestUnit(remaining));
                str.Append(" (at " + endTime.ToShortTimeString() + ")");
                return str.ToString();
            }
            

            public TimeSpan ElapsedTime
            {
                get
                {
                    DateTime now = DateTime.Now;
                    // Clamps to zero when the clock reads earlier than StartTime, for example
                    // after a system clock change, so no negative span is returned.
                    if (now.Ticks > StartTime.Ticks)
                    {
                        return new TimeSpan(now.Ticks - StartTime.Ticks);
                    }
                    else
                    {
                        return new TimeSpan(0);
                    }
                }
            }

            public TimeSpan EstimatedRemainingTime
            {
                get
                {
                    TimeSpan estimated = EstimatedTotalTime, elapsed = ElapsedTime;
                    // Zero once elapsed time reaches or passes the estimate, never negative. For
                    // example, an estimate of 10 minutes with 12 minutes elapsed gives 0.
                    if (estimated.Ticks > elapsed.Ticks)
                    {
                        return new TimeSpan(estimated.Ticks - elapsed.Ticks);
                    }
                    else
                    {
                        return new TimeSpan(0);
                    }
                }
            }

            public double EstimatedPartDone
            {
                get 
                {
                    TimeSpan estimated = EstimatedTotalTime, elapsed = ElapsedTime;
                    // Returns elapsed divided by estimated: 3 minutes of 12 gives 0.25. If elapsed
                    // time overruns the estimate, the value stays at 0.99999 rather than reaching
                    // 1. A zero estimate or zero elapsed time gives 0.
                    if (estimated.Ticks > 0 && elapsed.Ticks > 0)
                    {
                        if (estimated.Ticks >= elapsed.Ticks)
                        {
                            return (double)elapsed.Ticks / estimated.Ticks;
                        }
                        else
                        {
                            return 0.99999;
                        }
                    }
                    else
                    {
                        return 0;
                    }

                }
            }

            public int EstimatedPartDonePercentage 
            {
                get
                {
                    // The cast truncates toward zero: 0.25 gives 25 and 0.99999 gives 99, so this
                    // stays below 100.
                    return (int)(EstimatedPartDone * 100);
                }
            }
        }
    }
}
