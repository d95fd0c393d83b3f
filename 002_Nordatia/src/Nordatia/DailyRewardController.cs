/*
 * Keeps a daily reward record on disk and decides, from the time elapsed since the stored login,
 * whether the current reward slot is open. LoadDRS lazily reads the record from
 * Application.persistentDataPath plus getDRS_Name(), or builds a default one through
 * FirstTimeUserLogin when the file is missing. UpdateDRS writes the record back and replaces the
 * cached DRS. CheckStatusInHours and CheckStatusInMinutes compare the elapsed time against the
 * current slot window, report the outcome to DailyRewardOccured and save any advanced or reset
 * state. getDRS_Name must return a stable value by Awake, because it forms the file path.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class TimeSlots
{
    /// <summary>
    /// Lower bound of the window; CheckStatusInMinutes reads both bounds as minutes despite the
    /// field names.
    /// </summary>
    public int currentMinSlotInHours;
    public int currentMaxSlotInHours;

    public TimeSlots(int minTime, int intMaxTIme)
    {

        currentMinSlotInHours = minTime;
        currentMaxSlotInHours = intMaxTIme;
    }
}
[System.Serializable]
public class DailyRewardSystem
{
    /// <summary>
    /// Index into TimeSlots for the next reward; the status checks either advance it or set it back
    /// to 0.
    /// </summary>
    public int CurrentRewardSlotIndex { get; set; }
    /// <summary>
    /// Reference point for every elapsed-time check: today's midnight in hours mode, the exact
    /// current moment in minutes mode.
    /// </summary>
    public DateTime userLastLogin;
    public List<TimeSlots> TimeSlots = new List<TimeSlots>();
    /// <summary>
    /// Filled with six false entries on first login; the checks in this class only ever reset them
    /// to false.
    /// </summary>
    public List<Boolean> isRewardForDayClaimed = new List<bool>();

}

namespace Nordatia
{
    public abstract class DailyRewardController : MonoBehaviour
    {
        public DRS_State myDrsState;
        public abstract string getDRS_Name();
        public DailyRewardSystem DRS { get; set; }
        public virtual void Awake()
        {
            // Loads or creates the saved record before any Start or Update reads DRS.
            LoadDRS();
        }

        void FirstTimeUserLogin()
        {

            // Only reached when LoadDRS found no file, so this creates it.
            FileStream mFs = File.Open(Application.persistentDataPath + getDRS_Name(), FileMode.OpenOrCreate);
            BinaryFormatter mBf = new BinaryFormatter();
            DailyRewardSystem newDRS = new DailyRewardSystem();

            if (myDrsState == DRS_State.Hours)
            {
                // Six one-day windows in hours: slot 0 opens 24 hours after the stored login and
                // closes at 48, slot 1 covers 48 to 72, and so on up to 168.
                newDRS.TimeSlots.Add(new TimeSlots(24, 48));
                newDRS.TimeSlots.Add(new TimeSlots(48, 72));
                newDRS.TimeSlots.Add(new TimeSlots(72, 96));
                newDRS.TimeSlots.Add(new TimeSlots(96, 120));
                newDRS.TimeSlots.Add(new TimeSlots(120, 144));
                newDRS.TimeSlots.Add(new TimeSlots(144, 168));
                // Today is midnight, so the windows count from the start of the day: a first login
                // at 15:00 opens slot 0 at the next midnight, 24 hours after today's midnight.
                newDRS.userLastLogin = DateTime.Today;
            }
            else //minutes
            {
                // Two windows in minutes after the stored moment, 360 to 719 and 719 to 1078.
                newDRS.TimeSlots.Add(new TimeSlots(360, 719));
                newDRS.TimeSlots.Add(new TimeSlots(719, 1078));
                newDRS.userLastLogin = DateTime.Now;


            }
            // Six flags are added in both modes, so minutes mode has more flags than slots.
            newDRS.isRewardForDayClaimed.Add(false);
            newDRS.isRewardForDayClaimed.Add(false);
            newDRS.isRewardForDayClaimed.Add(false);
            newDRS.isRewardForDayClaimed.Add(false);
            newDRS.isRewardForDayClaimed.Add(false);
            newDRS.isRewardForDayClaimed.Add(false);

            mBf.Serialize(mFs, newDRS);
            mFs.Close();
            DRS = newDRS;
        }


        /// <summary>
        /// Returns the cached record when one exists, so the many LoadDRS() calls in the checks all
        /// work on the same object and only the first one reads the disk.
        /// </summary>
        public DailyRewardSystem LoadDRS()
        {
            if (DRS == null)
            {
                if (!File.Exists(Application.persistentDataPath + getDRS_Name()))//make new one
                {
                    FirstTimeUserLogin();

                }
                else
                {
                    FileStream mFs = File.Open(Application.persistentDataPath + getDRS_Name(), FileMode.OpenOrCreate);
                    BinaryFormatter mBf = new BinaryFormatter();
                    DRS = (DailyRewardSystem)mBf.Deserialize(mFs);
                    mFs.Close();
                }
                return DRS;

            }
            else
                return DRS;

        }
        /// <summary>
        /// Serializes ds over the file and caches it, so edits made through LoadDRS() are saved by
        /// passing LoadDRS() back in.
        /// </summary>
        public void UpdateDRS(DailyRewardSystem ds)
        {

            FileStream mFs = File.Open(Application.persistentDataPath + getDRS_Name(), FileMode.OpenOrCreate);
            BinaryFormatter mBf = new BinaryFormatter();
            mBf.Serialize(mFs, ds);
            mFs.Close();
            DRS = ds;
        }

        /// <summary>
        /// Packs the mode, a success flag and a slot number into a DRS_Messanger; the checks pass
        /// -1 as the slot number when the window was missed.
        /// </summary>
        DRS_Messanger CreateMessage(DRS_State state, bool status, int dayno)
        {
            DRS_Messanger message = new DRS_Messanger();
            message.Day_number = dayno;
            message.status = status;
            message.state = state;

            return message;
        }
        public void CheckStatusInHours()
        {

            // Elapsed time since the stored reference; with midnight stored and 30 hours passed,
            // TotalHours is 30, which falls inside slot 0's 24 to 48 window.
            var newTime = DateTime.Now - LoadDRS().userLastLogin;
            if (newTime.TotalHours >= LoadDRS().TimeSlots[LoadDRS().CurrentRewardSlotIndex].currentMinSlotInHours
                && newTime.TotalHours <= LoadDRS().TimeSlots[LoadDRS().CurrentRewardSlotIndex].currentMaxSlotInHours)
            {
                //RESET AFTER 5 DAYS BY CHECKING SLOT VALUE MAX

                if (LoadDRS().CurrentRewardSlotIndex < LoadDRS().TimeSlots.Count - 1)
                {
                    //now its safe to update day reward
                    //IT MEANS EVERTHING IS OKIIII !
                    DRS_Messanger message = CreateMessage(DRS_State.Hours, true, LoadDRS().CurrentRewardSlotIndex);
                    // Listeners get the success message before the index moves, so Day_number is
                    // the slot just reached.
                    DailyRewardOccured(message);
                    if (LoadDRS().CurrentRewardSlotIndex == LoadDRS().TimeSlots.Count - 1)
                    {
                        LoadDRS().userLastLogin = DateTime.Today;
                        LoadDRS().CurrentRewardSlotIndex = 0;
                    }
                    else
                        LoadDRS().CurrentRewardSlotIndex = LoadDRS().CurrentRewardSlotIndex + 1;
                    // Saves the advanced index but keeps userLastLogin, so the next slot's window,
                    // for example 48 to 72 hours, is measured from the same starting point.
                    UpdateDRS(LoadDRS());

                }
                else
                {
                    // Reached when the window of the last slot is hit: the cycle restarts from
                    // today with every flag cleared, and no message is sent.
                    LoadDRS().userLastLogin = DateTime.Today;
                    LoadDRS().CurrentRewardSlotIndex = 0;
                    for (int i = 0; i < LoadDRS().isRewardForDayClaimed.Count; i++)
                    {
                        LoadDRS().isRewardForDayClaimed[i] = false;
                    }
                    UpdateDRS(LoadDRS());

                }
                return;
            }
            else if (newTime.TotalHours < LoadDRS().TimeSlots[DRS.CurrentRewardSlotIndex].currentMinSlotInHours)
            {
                // Hours left until the window opens; a minimum of 24 with 10 hours elapsed gives
                // 14.
                double remaining = LoadDRS().TimeSlots[DRS.CurrentRewardSlotIndex].currentMinSlotInHours - newTime.TotalHours;
                TimeSpan remainingTime = TimeSpan.FromHours(remaining);
                string remainingText = remainingTime.Hours + ":" + remainingTime.Minutes + ":" + remainingTime.Seconds;
                DRS_Messanger message = CreateMessage(DRS_State.Hours, false, LoadDRS().CurrentRewardSlotIndex);
                message.timeRemain = newTime;
                DailyRewardOccured(message);


            }
            else if (newTime.TotalHours > LoadDRS().TimeSlots[DRS.CurrentRewardSlotIndex].currentMinSlotInHours)
            {
                // Elapsed time is past the current window, for example 50 hours at slot 0.
                // Listeners get -1 as the day number, and the record then restarts from today with
                // all flags cleared.
                DRS_Messanger message = CreateMessage(DRS_State.Hours, false, -1);
                DailyRewardOccured(message);
                //RESET IF USER OUT OF REACH 
                LoadDRS().userLastLogin = DateTime.Today;
                LoadDRS().CurrentRewardSlotIndex = 0;
                for (int i = 0; i < LoadDRS().isRewardForDayClaimed.Count; i++)
                {
                    LoadDRS().isRewardForDayClaimed[i] = false;
                }
                UpdateDRS(LoadDRS());
            }
        }
        public void CheckStatusInMinutes()
        {

            // Follows the same flow as CheckStatusInHours but in minutes, and the reference is
            // reset to DateTime.Now, so windows count from the exact moment. For example, 400
            // minutes after the stored moment falls in slot 0's 360 to 719 window.
            var newTime = DateTime.Now - LoadDRS().userLastLogin;
            if (newTime.TotalMinutes >= LoadDRS().TimeSlots[LoadDRS().CurrentRewardSlotIndex].currentMinSlotInHours
                && newTime.TotalMinutes <= LoadDRS().TimeSlots[LoadDRS().CurrentRewardSlotIndex].currentMaxSlotInHours)
            {
                //RESET AFTER 5 DAYS BY CHECKING SLOT VALUE MAX

                if (LoadDRS().CurrentRewardSlotIndex < LoadDRS().TimeSlots.Count - 1)
                {
                    //now its safe to update day reward
                    //IT MEANS EVERTHING IS OKIIII !
                    DRS_Messanger message = CreateMessage(DRS_State.Minutes, true, LoadDRS().CurrentRewardSlotIndex);
                    DailyRewardOccured(message);
                    if (LoadDRS().CurrentRewardSlotIndex == LoadDRS().TimeSlots.Count - 1)
                    {
                        LoadDRS().userLastLogin = DateTime.Now;
                        LoadDRS().CurrentRewardSlotIndex = 0;
                    }
                    else
                        LoadDRS().CurrentRewardSlotIndex = LoadDRS().CurrentRewardSlotIndex + 1;
                    UpdateDRS(LoadDRS());

                }
                else
                {
                    // Last slot's window reached: the minute cycle restarts from the current
                    // moment with all flags cleared and no message sent.
                    LoadDRS().userLastLogin = DateTime.Now;
                    LoadDRS().CurrentRewardSlotIndex = 0;
                    for (int i = 0; i < LoadDRS().isRewardForDayClaimed.Count; i++)
                    {
                        LoadDRS().isRewardForDayClaimed[i] = false;
                    }
                    UpdateDRS(LoadDRS());

                }
                return;
            }
            else if (newTime.TotalMinutes <= LoadDRS().TimeSlots[DRS.CurrentRewardSlotIndex].currentMinSlotInHours)
            {
                // Minutes left until the window opens; a minimum of 360 with 100 elapsed leaves
                // 260.
                double remaining = LoadDRS().TimeSlots[DRS.CurrentRewardSlotIndex].currentMinSlotInHours - newTime.TotalMinutes;
                TimeSpan remainingTime = TimeSpan.FromMinutes(remaining);
                string remainingText = remainingTime.Minutes + ":" + remainingTime.Seconds;
                DRS_Messanger message = CreateMessage(DRS_State.Minutes, false, LoadDRS().CurrentRewardSlotIndex);
                message.timeRemain = newTime;
                DailyRewardOccured(message);


            }
            else if (newTime.TotalMinutes > LoadDRS().TimeSlots[DRS.CurrentRewardSlotIndex].currentMinSlotInHours)
            {
                // Past the window's maximum: -1 tells listeners the reward was missed, and the
                // cycle then restarts from now.
                DRS_Messanger message = CreateMessage(DRS_State.Minutes, false, -1);
                DailyRewardOccured(message);
                //RESET IF USER OUT OF REACH 
                LoadDRS().userLastLogin = DateTime.Now;
                LoadDRS().CurrentRewardSlotIndex = 0;
                for (int i = 0; i < LoadDRS().isRewardForDayClaimed.Count; i++)
                {
                    LoadDRS().isRewardForDayClaimed[i] = false;
                }
                UpdateDRS(LoadDRS());
            }
        }
        /// <summary>
        /// Subclasses forward each status message here; it runs synchronously in the middle of a
        /// check, before the record is saved.
        /// </summary>
        public abstract void DailyRewardOccured(DRS_Messanger drsMsg);
        /// <summary>
        /// Abstract, so each subclass decides when the status checks run again.
        /// </summary>
        public abstract void Update();


    }
}
