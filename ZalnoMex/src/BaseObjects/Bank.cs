namespace ZalnoMex.BaseObjects
{
    using ProtoBuf;

    [ProtoContract]
    public record Bank 
    {
        /// <summary>
        /// Every field starts as empty text rather than null.
        /// </summary>
        public Bank()
        {
            this.inhaber = "";
            this.bankName = "";
            this.blz = "";
            this.ktoNr = "";
            this.zweck = "";
            this.bic = "";
            this.iban = "";
        }

        /// <summary>
        /// Parameters run alphabetically rather than in tag order, and Zweck is always left empty
        /// here.
        /// </summary>
        public Bank(
                string bank, string bic, string blz, string iban,
                string inhaber, string ktoNr)
        {
            this.bankName = bank;
            this.bic = bic;
            this.blz = blz;
            this.iban = iban;
            this.inhaber = inhaber;
            this.ktoNr = ktoNr;
            this.zweck = "";
        }

        public string Inhaber => this.inhaber;

        public string BankName => this.bankName;

        public string Blz => this.blz;

        public string KtoNr => this.ktoNr;

        public string Zweck => this.zweck;

        public string Bic => this.bic;

        public string Iban => this.iban;

        /// <summary>
        /// These numbers are the wire tags in stored data, so renumbering or reusing one breaks
        /// reading anything already serialized. They sit on the fields, which protobuf-net can
        /// set; the properties have no setter.
        /// </summary>
        [ProtoMember(1)]
        private readonly string inhaber;
        [ProtoMember(2)]
        private readonly string bankName;
        [ProtoMember(3)]
        private readonly string blz;
        [ProtoMember(4)]
        private readonly string ktoNr;
        [ProtoMember(5)]
        private readonly string zweck;
        [ProtoMember(6)]
        private readonly string bic;
        [ProtoMember(7)]
        private readonly string iban;
    }

}
