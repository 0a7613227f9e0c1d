// A stand-in for the NodaTime BSON serializer package, which is not served: LocalDate is stored
// as a BSON date (midnight UTC).
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using NodaTime;

namespace NodaTime.MongoDBSerializers;

public sealed class LocalDateSerializer : SerializerBase<LocalDate>
{
    public static void RegisterSerializer() => BsonSerializer.RegisterSerializer(new LocalDateSerializer());

    public override LocalDate Deserialize(BsonDeserializationContext context, BsonDeserializationArgs args) =>
        LocalDate.FromDateTime(BsonUtils.ToDateTimeFromMillisecondsSinceEpoch(context.Reader.ReadDateTime()));

    public override void Serialize(BsonSerializationContext context, BsonSerializationArgs args, LocalDate value) =>
        context.Writer.WriteDateTime(BsonUtils.ToMillisecondsSinceEpoch(
            DateTime.SpecifyKind(value.ToDateTimeUnspecified(), DateTimeKind.Utc)));
}
