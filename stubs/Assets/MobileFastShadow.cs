// Stand-in for the mobile shadow asset: the shadow follows FollowTarget; nothing is drawn here.
using UnityEngine;

namespace taecg.tools.mobileFastShadow
{
    public class MobileFastShadow : MonoBehaviour
    {
        public GameObject FollowTarget;
    }
}
