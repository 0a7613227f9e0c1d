/*
 * Protobuf-serialized row holding a number and two 12-slot amount arrays stored as Int64
 * hundredths; the Dec properties convert to and from decimal on each access.
 */
using Utilities.Extension;
using ProtoBuf;
using Utilities;
using System;

namespace ZalnoMex.Objects;

[ProtoContract()]
internal class VgzBwaPosten {
    public VgzBwaPosten()
    {
        Postennr = 0;
        Mvz = new Int64[12];
        MvzKumuliert = new Int64[12];
    }
    [ProtoMember(1)]
    public int Postennr { get; set; }
    /// <summary>
    /// OverwriteList makes protobuf-net replace the constructor's 12-element array instead of
    /// appending to it.
    /// </summary>
    [ProtoMember(2, OverwriteList = true)]
    public Int64[] Mvz { get; private set; }
    [ProtoMember(3, OverwriteList = true)]
    public Int64[] MvzKumuliert { get; private set; }
    public decimal[] MvzDec 
    { 
        get => Mvz.Select(x => (decimal)x / 100).ToArray(); 
        // Multiplying by 100 and casting truncates, so 1.239 stores 123 and reads back as 1.23.
        set => Mvz = value.Select(x=>(long) (x*100)).ToArray();
    }
    public decimal[] MvzKumuliertDec 
    { 
        get => MvzKumuliert.Select(x => (decimal)x / 100).ToArray(); 
        set => MvzKumuliert = value.Select(x=>(long) (x*100)).ToArray();
    }
}
