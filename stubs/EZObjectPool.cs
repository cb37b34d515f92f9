// Plain stand-in for EZ Object Pools' EZObjectPool (namespace EZObjectPools): hands out copies of Template,
// reusing a copy it made earlier once that copy is inactive, and making a new one when none is free.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;

        private List<GameObject> made = new List<GameObject>();

        public bool TryGetNextObject(Vector3 pos, Quaternion rot) => TryGetNextObject(pos, rot, out GameObject obj);

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            made.RemoveAll(g => g == null);
            obj = made.Find(g => !g.activeSelf);
            if (obj == null)
            {
                // The copy must come out inactive, so that it wakes only once it is placed.
                bool wasActive = Template.activeSelf;
                Template.SetActive(false);
                obj = Instantiate(Template);
                Template.SetActive(wasActive);
                made.Add(obj);
            }
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }
}
