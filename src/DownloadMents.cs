/*
 * Plain data holder pairing an int seq with a ment string.
 */
using UnityEngine;

public class DownloadMents {
    public int seq;                // DLナンバー
    /// <summary>
    /// Starts as an empty string rather than null.
    /// </summary>
    public string ment = string.Empty; // くちコミメント

    public DownloadMents() {
    }
}
