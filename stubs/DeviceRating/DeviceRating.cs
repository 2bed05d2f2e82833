// Stand-in for DeviceRating (eageramoeba.DeviceRating): a device score from processor count and memory (GB).
using UnityEngine;

namespace eageramoeba.DeviceRating
{
    public class DeviceRating : MonoBehaviour
    {
        public int totalScore;

        public void DetectScore()
        {
            totalScore = SystemInfo.processorCount + SystemInfo.systemMemorySize / 1024;
        }
    }
}
