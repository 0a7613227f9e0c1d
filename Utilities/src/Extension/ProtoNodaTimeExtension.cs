using NodaTime;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Utilities.Extension;

public static class ProtoNodaTimeExtension
{
    /// <summary>
    /// Lets protobuf-net store NodaTime dates (the client file holds LocalDate members): a LocalDate
    /// is written as year, month and day.
    /// </summary>
    public static RuntimeTypeModel AddNodaTime(this RuntimeTypeModel model)
    {
        model.Add(typeof(LocalDate), false).SetSurrogate(typeof(LocalDateSurrogate));
        return model;
    }

    [ProtoContract]
    public sealed class LocalDateSurrogate
    {
        [ProtoMember(1)] public int Year { get; set; }
        [ProtoMember(2)] public int Month { get; set; }
        [ProtoMember(3)] public int Day { get; set; }

        public static implicit operator LocalDateSurrogate(LocalDate d) => new() { Year = d.Year, Month = d.Month, Day = d.Day };

        public static implicit operator LocalDate(LocalDateSurrogate s) =>
            s is null || s.Month == 0 ? default : new LocalDate(s.Year, s.Month, s.Day);
    }
}
