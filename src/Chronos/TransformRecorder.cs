/*
 * Captures, blends and restores a transform's state for the generic Recorder base. CopySnapshot
 * reads world position, world rotation and local scale into a Snapshot. LerpSnapshots blends two
 * snapshots field by field, and ApplySnapshot writes one back onto the same transform.
 */
using UnityEngine;

namespace Chronos
{
    public class TransformRecorder : Recorder<TransformRecorder.Snapshot>
    {
        public struct Snapshot
        {
            public Vector3 position;
            public Quaternion rotation;
            public Vector3 scale;

            /// <summary>
            /// Unity's Lerp methods clamp t to 0..1, so t=0.5 gives the midpoint of each field and
            /// t=2 gives the to snapshot.
            /// </summary>
            public static Snapshot Lerp(Snapshot from, Snapshot to, float t)
            {
                return new Snapshot()
                {
                    position = Vector3.Lerp(from.position, to.position, t),
                    rotation = Quaternion.Lerp(from.rotation, to.rotation, t),
                    scale = Vector3.Lerp(from.scale, to.scale, t)
                };
            }
        }

        protected override Snapshot LerpSnapshots(Snapshot from, Snapshot to, float t)
        {
            return Snapshot.Lerp(from, to, t);
        }

        protected override Snapshot CopySnapshot()
        {
            // Scale is stored as localScale while position and rotation are world space, so a
            // parent's scale change is not part of the snapshot.
            return new Snapshot()
            {
                position = transform.position,
                rotation = transform.rotation,
                scale = transform.localScale
            };
        }

        protected override void ApplySnapshot(Snapshot snapshot)
        {
            transform.position = snapshot.position;
            transform.rotation = snapshot.rotation;
            transform.localScale = snapshot.scale;
        }
    }
}
