/*
 * Serializes a small class to JSON with and without null properties and deserializes it through
 * the generic and the Type-taking overloads. It then saves to a file in a folder that does not
 * exist yet, so Save must create that folder. After the folder is deleted, Read must return null
 * instead of throwing.
 */
using System;
using System.IO;
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class JsonUtilTests
    {
        public class Label
        {
            public string Name { get; set; }
            public string Note { get; set; }
            public int Copies { get; set; }
        }

        [Fact]
        public void SerializesDeserializesSavesAndReads()
        {
            var label = new Label { Name = "box", Copies = 2 };
            // Properties appear in declaration order, and the unset Note is written as null.
            Assert.Equal("{\"Name\":\"box\",\"Note\":null,\"Copies\":2}", JsonUtil.ToJsonString(label));
            Assert.Equal("{\"Name\":\"box\",\"Copies\":2}", JsonUtil.ToJsonString_IgnoreNull(label));
            Assert.Equal(3, JsonUtil.Deserialize<Label>("{\"Copies\":3,\"Note\":null}").Copies);
            Assert.Equal("x", ((Label)JsonUtil.Deserialize("{\"Name\":\"x\"}", typeof(Label))).Name);

            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "label.json");
            JsonUtil.Save(file, label);
            var read = JsonUtil.Read<Label>(file);
            Assert.Equal("box", read.Name);
            Assert.Equal(2, read.Copies);
            Directory.Delete(Path.GetDirectoryName(file), true);
            Assert.Null(JsonUtil.Read<Label>(file));
        }
    }
}
