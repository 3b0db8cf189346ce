/*
 * Stores countdown timers as a "remaining|savedAt" string through the base storage and, on read,
 * subtracts the time elapsed since saving. Example: saving 10 minutes and reading 4 minutes later
 * returns 6 minutes; the result goes negative once the timer has run out.
 */
using System;
using UnityEngine;

namespace Telravo.Soomla
{
    public class TimeStorageManager : StorageManager
    {
        public TimeStorageManager(IStorageAsset storageAssets, string gameId)
            : base(storageAssets, gameId) { }

        public void SetTimerSec(string id, TimeSpan timer)
        {
            SetGameValue(id, string.Format("{0}|{1}", timer, DateTime.Now));
        }

        public TimeSpan GetTimerSec(string id)
        {
            string value = GetGameValue(id);

            if (string.IsNullOrEmpty(value))
            {
                // A missing or empty value gives a zero TimeSpan.
                return new TimeSpan();
            }
            
            string[] parts = value.Split(new char[] { '|' });

            TimeSpan savedTimer = new TimeSpan();
            TimeSpan.TryParse(parts[0], out savedTimer);

            DateTime savedAt = new DateTime();
            DateTime.TryParse(parts[1], out savedAt);

            TimeSpan timeDifference = (DateTime.Now - savedAt);
            return (savedTimer - timeDifference);
        }

    }
}
