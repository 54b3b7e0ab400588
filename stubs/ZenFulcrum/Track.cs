// Stands in for the ZenFulcrum Track asset (ZenFulcrum.Track). A Track piece runs straight from
// its position to its NextTrack's position, or, for the last piece, along its forward for
// `length` (scaled by its transform). A TrackCart rides its CurrentTrack at `speed` units a
// second and on to NextTrack; past the end of the last piece CurrentTrack becomes null and the
// cart stops there.
using UnityEngine;

namespace ZenFulcrum.Track
{
    public class Track : MonoBehaviour
    {
        // Linked by the scene or the game; hidden so an unset link stays null (the end of the line).
        [HideInInspector] public Track NextTrack;
        [HideInInspector] public Track PrevTrack;
        public float length = 10f;

        internal Vector3 StartPoint => transform.position;

        internal Vector3 EndPoint => NextTrack != null ? NextTrack.transform.position : transform.TransformPoint(Vector3.forward * length);
    }

    public class TrackCart : MonoBehaviour
    {
        public float speed = 10f;

        Track currentTrack;
        float distance;

        /// <summary>Setting a track puts the cart on it at the point nearest to where it stands.</summary>
        public Track CurrentTrack
        {
            get { return currentTrack; }
            set
            {
                currentTrack = value;
                if (value == null)
                    return;
                Vector3 along = value.EndPoint - value.StartPoint;
                distance = along.sqrMagnitude > 0f
                    ? Mathf.Clamp(Vector3.Dot(transform.position - value.StartPoint, along.normalized), 0f, along.magnitude)
                    : 0f;
                Place();
            }
        }

        protected virtual void Update()
        {
            if (currentTrack == null)
                return;
            distance += speed * Time.deltaTime;
            float span;
            while (distance > (span = Vector3.Distance(currentTrack.StartPoint, currentTrack.EndPoint)))
            {
                if (currentTrack.NextTrack == null)
                {
                    distance = span;
                    Place();
                    currentTrack = null;
                    return;
                }
                distance -= span;
                currentTrack = currentTrack.NextTrack;
            }
            Place();
        }

        void Place()
        {
            Vector3 from = currentTrack.StartPoint, to = currentTrack.EndPoint;
            Vector3 along = to - from;
            transform.position = along.sqrMagnitude > 0f ? from + along.normalized * distance : from;
            if (along.sqrMagnitude > 0f)
                transform.rotation = Quaternion.LookRotation(along);
        }
    }
}
