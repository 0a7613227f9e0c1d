/*
 * Pairs a Kst number with a Prozent value. protobuf-net reads them as fields 1 and 2 without
 * running a constructor, while the MongoDB driver uses the marked constructor.
 */
using MongoDB.Bson.Serialization.Attributes;

using ProtoBuf;

namespace ZalnoMex.Objects
{
    [ProtoContract(SkipConstructor = true)]
    public class KstV
    {
        [BsonConstructor]
        protected KstV(int prozent, int kst)
        {
            Prozent = prozent;
            Kst = kst;
        }

        [ProtoMember(1), BsonElement]
        public int Kst { get; }

        [ProtoMember(2), BsonElement]
        public int Prozent { get; }
    }
}
