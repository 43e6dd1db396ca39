/*
 * Caches one value of type T read from PlayerPrefs as JSON under a storage key, and notifies
 * subscribers through two events: one carrying the data, one carrying a success flag and message
 * tagged with typeof(T). RequestData loads only when the cache is dirty and no load is pending;
 * otherwise it republishes the cached value. LoadData reads the key synchronously and clears both
 * flags, and SaveData writes Data back under the same key. A new instance starts dirty, so its
 * first request always reads storage.
 */
using System;
using Ixmerel.Common.Utils;
using UnityEngine;

namespace Ixmerel.Common.Data
{
    /// <summary>
    /// Generic class for fetching, canching, processing and publishing game data
    /// </summary>
    /// <typeparam name="T">Generic datatype</typeparam>
    public class GameData<T>
    {
        /// <summary>
        /// The same key is used for reading in LoadData and writing in SaveData.
        /// </summary>
        private string storageKey;

        private T data;

        /// <summary>
        /// True when the next RequestData should read storage; set at construction, by ResetData
        /// and by the Dirty setter, and cleared by LoadData.
        /// </summary>
        private bool dirty;

        /// <summary>
        /// Guards against starting a second load while one is pending; since LoadData runs
        /// synchronously and clears it at once, it only stays true if set from outside.
        /// </summary>
        private bool waitingForResponse;

        /// <summary>
        /// Taken at each load attempt, including one where the key is missing.
        /// </summary>
        private long lastUpdate;

        public delegate void OnDataLoadedCallback(T data);

        /// <summary>
        /// Carries typeof(T) so one handler can serve several GameData instances and tell which one
        /// reported.
        /// </summary>
        public delegate void ResultCallback(System.Type type, bool result, string message);

        public GameData(string storageKey)
        {
            this.dirty = true;
            this.storageKey = storageKey;
            this.ResetData();
        }

        /// <summary>
        /// Marks the cache stale and clears the pending flag so the next RequestData reloads; Data
        /// keeps its current value until that load replaces it.
        /// </summary>
        public void ResetData()
        {
            this.dirty = true;
            this.waitingForResponse = false;
        }

        private event OnDataLoadedCallback dataListeners;

        private event ResultCallback resultListeners;

        public void SubscribeDataLoadedListener(OnDataLoadedCallback callback)
        {
            this.dataListeners += callback;
        }

        public void SubscribeResultCallbackListener(ResultCallback callback)
        {
            this.resultListeners += callback;
        }

        public void UnsubscribeDataLoadedListener(OnDataLoadedCallback callback)
        {
            this.dataListeners -= callback;
        }

        public void UnsubscribeResultCallbackListener(ResultCallback callback)
        {
            this.resultListeners -= callback;
        }
        
        /// <summary>
        /// Dirty with no pending load: reads storage now. Dirty with a pending load: does nothing
        /// and publishes nothing. Clean: republishes Data, then reports success.
        /// </summary>
        public void RequestData()
        {
            if (this.dirty)
            {
                if(!waitingForResponse)
                {
                    this.waitingForResponse = true;
                    LoadData();
                }
            }
            else
            {
                PublishData();
                PublishResult(true, "data is already up to date");
            }
        }
        
        private void LoadData()
        {
            // Both flags are cleared before reading, so a missing key still leaves the cache
            // clean: later requests republish the old or default Data with a success result
            // instead of retrying.
            this.waitingForResponse = false;
            this.dirty = false;
            this.lastUpdate = DateTime.Now.ToTimestamp();

            if (PlayerPrefs.HasKey(storageKey))
            {
                string dataJson = PlayerPrefs.GetString(storageKey);
                // JsonUtility.FromJson throws on malformed JSON; the flags are already cleared by
                // then, so the cache stays clean with Data unchanged.
                T deserializedData = JsonUtility.FromJson<T>(dataJson);
                this.Data = deserializedData;
                // In this path listeners get the result before the data, while the up-to-date path
                // in RequestData publishes the data first.
                PublishResult(true, "INFO: Data Loaded Succesfully");
                PublishData();
            }
            else
            {
                PublishResult(false, "ERROR: Data does not exist");
            }
        }

        private void PublishData()
        {
            // Does nothing when no one has subscribed.
            if (this.dataListeners != null && this.dataListeners.GetInvocationList().Length > 0)
            {
                this.dataListeners(data);
            }
        }

        private void PublishResult(bool result, string errorMsg)
        {
            if (this.resultListeners != null && this.resultListeners.GetInvocationList().Length > 0)
            {
                this.resultListeners(typeof(T), result, errorMsg);
            }
        }

        /// <summary>
        /// Stores the data locally in the player prefs
        /// </summary>
        public void SaveData()
        {
            // Serializes Data whatever the dirty flag says, and does not call PlayerPrefs.Save
            // itself.
            string dataJson = JsonUtility.ToJson(this.Data);
            PlayerPrefs.SetString(this.storageKey, dataJson);
        }

        /// <summary>
        /// Setting this true forces the next RequestData to reload; setting it false makes requests
        /// republish the cached value without reading storage.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
            set { this.dirty = value; }
        }

        public bool WaitingForResponse
        {
            get { return this.waitingForResponse; }
            set { this.waitingForResponse = value; }
        }

        /// <summary>
        /// Assigning Data neither changes the dirty flag nor saves; call SaveData to persist.
        /// </summary>
        public T Data
        {
            get { return data; }
            set { this.data = value; }
        }

        public long LastUpdate
        {
            get { return this.lastUpdate; }
        }
    }
}
