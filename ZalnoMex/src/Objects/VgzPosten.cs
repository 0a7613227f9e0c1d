/*
 * Protobuf entry holding a number and an amount in Int64 hundredths; BetragDec converts with
 * truncation, so 4.567 stores 456.
 */
using Utilities.Extension;
using ProtoBuf;
using Utilities;
using System;

namespace ZalnoMex.Objects; 
[ProtoContract()]
internal class VgzPosten
{
    [ProtoMember(1)]
    public int Nr { get; set; }
    [ProtoMember(2)]
    public Int64 Betrag { get; set; }
    public decimal BetragDec 
    { 
        get => (decimal)Betrag / 100; 
        set=>Betrag = (Int64) (value *100);
    }
}
