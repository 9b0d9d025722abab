/*
 * Hands out increasing integer IDs from one static counter, the first being 100001.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tool
{
    public class Util
    {
        private static int InstanceID = 100000;
        public static int GenerateInstanceID() {
            return InstanceID += 1;
        }
    }
}
