// Stands in for VideoAdSDK's VideoAdslib.FileHelper: reads a StreamingAssets file through WWW.
using System;
using System.Collections;
using UnityEngine;

namespace VideoAdslib
{
    public class FileHelper : MonoBehaviour
    {
        static FileHelper _instance;

        public static FileHelper instance =>
            _instance ? _instance : (_instance = new GameObject("FileHelper").AddComponent<FileHelper>());

        public void ReadFileBy3W(string fileName, Action<int, string, string> callback) =>
            StartCoroutine(Read(fileName, callback));

        IEnumerator Read(string fileName, Action<int, string, string> callback)
        {
            var www = new WWW("file://" + Application.streamingAssetsPath + "/" + fileName);
            yield return www;
            callback(string.IsNullOrEmpty(www.error) ? 0 : 1, fileName, www.text);
        }
    }
}
