/*
 * xUnit tests for Timeline and GhostData: ordered insertion with replacement on duplicate times,
 * blending and clamping in GetPositionAt, short-way rotation in Lerp, and a protobuf-net round
 * trip through a MemoryStream. Snapshot fills in defaults so each case sets only the fields it
 * checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using ProtoBuf;
using Xunit;

namespace SerializerData.Tests
{
    public class TimelineTests
    {
        static GhostData Snapshot(float x, float y, int state = 0, float rotation = 0f, bool flipped = false)
        {
            return new GhostData { position = new Vector2(x, y), animationState = state, rotation = rotation, flipped = flipped };
        }

        [Fact]
        public void AddKeepsTimesInOrderWithOneSnapshotPerTime()
        {
            Timeline timeline = new Timeline();
            timeline.Add(1f, Snapshot(1f, 0f));
            timeline.Add(3f, Snapshot(3f, 0f));
            timeline.Add(2f, Snapshot(2f, 0f));
            timeline.Add(0f, Snapshot(0f, 0f));
            // Times 2 and 3 repeat, and the asserts expect the later snapshots (x 5 and 6) to
            // replace the earlier ones rather than add entries.
            timeline.Add(2f, Snapshot(5f, 0f));
            timeline.Add(3f, Snapshot(6f, 0f));

            Assert.Equal(new[] { 0f, 1f, 2f, 3f }, timeline.times);
            Assert.Equal(new[] { 0f, 1f, 5f, 6f }, timeline._data.Select(d => d.position.x));
        }

        [Fact]
        public void GetPositionAtBlendsNeighboursAndClampsAtTheEnds()
        {
            Timeline timeline = new Timeline();
            Assert.Equal(GhostData.Default, timeline.GetPositionAt(1f));

            GhostData first = Snapshot(0f, 4f, 1, 0f, true);
            GhostData second = Snapshot(8f, 0f, 2, 80f);
            GhostData last = Snapshot(9f, 9f, 3);
            timeline.Add(1f, first);
            timeline.Add(3f, second);
            timeline.Add(5f, last);

            // 2.5 lies three quarters of the way from 1 to 3, so x is 0+8*0.75=6, y is 4-4*0.75=1
            // and rotation is 0+80*0.75=60, while state and flipped come from the earlier
            // snapshot.
            GhostData between = timeline.GetPositionAt(2.5f);
            Assert.Equal(6f, between.position.x, 3);
            Assert.Equal(1f, between.position.y, 3);
            Assert.Equal(60f, between.rotation, 3);
            Assert.Equal(1, between.animationState);
            Assert.True(between.flipped);
            Assert.Equal(second, timeline.GetPositionAt(3f));
            // Times before the first snapshot or after the last one return that end snapshot
            // unchanged.
            Assert.Equal(first, timeline.GetPositionAt(0f));
            Assert.Equal(last, timeline.GetPositionAt(6f));
        }

        [Fact]
        public void LerpTurnsRotationTheShortWayRound()
        {
            // Halfway from 350 to 10 the short way is 350+20*0.5=360, where a plain blend would
            // give 180.
            GhostData half = GhostData.Lerp(Snapshot(0f, 0f, rotation: 350f), Snapshot(0f, 0f, rotation: 10f), 0.5f);
            Assert.Equal(360f, half.rotation, 3);
        }

        [Fact]
        public void SaveAndLoadKeepTimesAndSnapshots()
        {
            Timeline timeline = new Timeline();
            timeline.Add(0.5f, Snapshot(1.5f, -2f, 3, 45f, true));
            timeline.Add(1f, Snapshot(2f, 4f, 1, 90f));
            timeline.Add(2f, Snapshot(-3f, 0.25f, 2, 180f, true));

            Timeline loaded = SaveAndLoad(timeline);
            Assert.Equal(timeline.times, loaded.times);
            Assert.Equal(timeline._data, loaded._data);
            Assert.Equal(GhostData.Default, SaveAndLoad(new Timeline()).GetPositionAt(1f));
        }

        static Timeline SaveAndLoad(Timeline timeline)
        {
            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, timeline);
            // Rewinds so Deserialize reads what was just written instead of starting at the end.
            stream.Position = 0;
            return Serializer.Deserialize<Timeline>(stream);
        }
    }
}
