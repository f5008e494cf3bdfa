using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using ProtoBuf.Meta;

namespace SerializerData
{
    [System.Serializable]
    [ProtoContract]
    public struct GhostData
    {
        [ProtoMember(1)]public Vector2 position;    // stores where is the player at this data
        [ProtoMember(2)]public int animationState;  // stores if the player is moving, jumping, etc.
        [ProtoMember(3)]public float rotation;      // stores the rotation in degrees
        [ProtoMember(4)]public bool flipped;        // stores if the player was flipped in the x axis

        /// <summary>
        /// Returned when there is nothing to replay; animationState -1 sets it apart from recorded
        /// states.
        /// </summary>
        public static GhostData Default => new GhostData { position = Vector2.zero, animationState = -1, flipped = false, rotation = 0f };

        public static GhostData Lerp(GhostData a, GhostData b, float t)
        {
            GhostData ret;
            // Positions are blended linearly, so t = 0 gives a and t = 1 gives b.
            ret.position = a.position * (1f - t) + b.position * t;
            ret.animationState = a.animationState;
            // Animation state and flip are not blended: the earlier snapshot's values hold until
            // the later snapshot's time is reached.
            ret.rotation = a.rotation + Mathf.DeltaAngle(a.rotation, b.rotation) * t;
            ret.flipped = a.flipped;
            return ret;
        }
    }

    [System.Serializable]
    [ProtoContract]
    public class Timeline
    {

        // Unity's Vector2 has no contract, so protobuf-net is told its fields once, before any save
        // or load.
        static Timeline()
        {
            RuntimeTypeModel.Default.Add(typeof(Vector2), false).Add("x", "y");
        }

        /// <summary>
        /// Parameterless constructor, also used for deserialization; it starts with empty lists that
        /// loaded snapshots are added to.
        /// </summary>
        public Timeline() : this(0) { }

        public Timeline(int initialCapacity = 0) {
            _data = new List<GhostData>(initialCapacity);
            times = new List<float>(initialCapacity);
        }

        [ProtoMember(1)]
        public List<GhostData> _data;

        [ProtoMember(2)]
        public List<float> times;

        /// <summary>
        /// Keeps times sorted ascending with one snapshot per time, and _data at the same indexes
        /// as times; GetPositionAt depends on both.
        /// </summary>
        public void Add(float time, GhostData data)
        {
            int length = times.Count;

            if (length == 0)
            {
                _data.Add(data);
                times.Add(time);
            }
            else
            {
                float max = times[length - 1];

                // if at the exact same time, then overwrite
                if (time == max)
                {
                    _data[length - 1] = data;
                }
                // if it is the biggest, add at end
                else if (time > max)
                {
                    _data.Add(data);
                    times.Add(time);
                }
                // if it is somewhere inside, search through the times until you find the spot to add
                else
                {
                    // The loop always finds a spot, because time is below the last stored time.
                    for (int t = 0; t < length; t++)
                    {
						// if exact same time, overwrite
                        if (times[t] == time)
                        {
                            _data[t] = data;
                            break;
                        }

                        // if current is bigger, insert before current
                        if (times[t] > time)
                        {
                            _data.Insert(t, data);
                            times.Insert(t, time);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Times before the first snapshot or after the last one clamp to that snapshot instead of
        /// extrapolating.
        /// </summary>
        public GhostData GetPositionAt(float time)
        {
            int length = times.Count;

            if (length == 0) return GhostData.Default;

            // start of timeline
            if (time <= times[0]) return _data[0];

            // end of timeline
            if (time >= times[length - 1]) return _data[length - 1];

            //within the timeline somewhere
            for (int t = 1; t < length; t++)
            {
                // there is a point with exactly the same timestamp as the requested one
                if (time == times[t])
                    return _data[t];
                else if (time < times[t])
                {
                    // take 2 points between the requested time and interpolate
                    float previousTime = times[t - 1];
                    // Never zero here, because Add never stores two snapshots with the same time.
                    float timeBetween = times[t] - previousTime;
                    // Fraction of the way between the two snapshots, e.g. times 1.0 and 3.0 with
                    // time 2.5 give 0.75.
                    float normTime = (time - previousTime) / timeBetween;

                    return GhostData.Lerp(_data[t - 1], _data[t], normTime);
                }
            }

            
            return GhostData.Default;
        }

    }
}
