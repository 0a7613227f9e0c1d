/*
 * Protobuf contract for an account number with three int fields and a balance kept as Int64
 * hundredths, exposed as decimal through SaldoDec.
 */
using ProtoBuf;
using System;
using Utilities.Extension;
using Utilities;

namespace ZalnoMex.Objects;
[ProtoContract()]
public class VgzKto {
    public VgzKto() {
        Kto = 0;
        Bil = 0;        
        Guv = 0;      
        Euer = 0;   
        
    }
    [ProtoMember(1)]
    public int Kto { get; set; }
    [ProtoMember(2)]
    public int Bil { get; set; }
    [ProtoMember(3)]
    public int Guv { get; set; }
    [ProtoMember(4)]
    public int Euer { get; set; }
    [ProtoMember(5)]
    public Int64 Saldo { get; set; }
    public decimal SaldoDec { 
        get => (decimal)Saldo / 100;
        // The cast truncates, e.g. 12.345 stores 1234 and reads back as 12.34.
        set => Saldo = (Int64) (value *100);
    }

}
