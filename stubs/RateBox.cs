// Plain stand-in for PaperPlaneTools' RateBox (namespace PaperPlaneTools): the rate box is printed, not shown.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        private static RateBox instance;

        public static RateBox Instance => instance ?? (instance = new RateBox());

        public void Show()
        {
            Debug.Log("rate box shown");
        }
    }
}
