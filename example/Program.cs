/*
 * Builds a Timeline of three snapshots and saves it with protobuf-net to the path in the first
 * argument. It then loads the file into a new Timeline and prints what GetPositionAt returns at
 * four times, two of them outside the recorded span of 0 to 2.
 */
using System;
using System.IO;
using UnityEngine;
using ProtoBuf;
using SerializerData;

namespace Example
{
    public static class Program
    {
        // Records a few snapshots, saves them to the file given, loads them back and replays them.
        public static void Main(string[] args)
        {
            Timeline recorded = new Timeline();
            recorded.Add(0f, new GhostData { position = new Vector2(0f, 0f), animationState = 0 });
            recorded.Add(2f, new GhostData { position = new Vector2(4f, 2f), animationState = 2, rotation = 90f, flipped = true });
            // Added after time 2, so replay depends on Add keeping times sorted.
            recorded.Add(1f, new GhostData { position = new Vector2(1f, 1f), animationState = 1, rotation = 45f });

            using (FileStream file = File.Create(args[0]))
                Serializer.Serialize(file, recorded);

            // The first using has already closed the file, so the data is flushed before it is
            // reopened.
            Timeline loaded;
            using (FileStream file = File.OpenRead(args[0]))
                loaded = Serializer.Deserialize<Timeline>(file);

            foreach (float time in new[] { -1f, 0.5f, 1f, 3f })
            {
                GhostData ghost = loaded.GetPositionAt(time);
                Console.WriteLine($"t={time}: position ({ghost.position.x}, {ghost.position.y}), state {ghost.animationState}, rotation {ghost.rotation}, flipped {ghost.flipped}");
            }
        }
    }
}
