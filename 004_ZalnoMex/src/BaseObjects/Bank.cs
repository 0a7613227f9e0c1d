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

        /// <summary>
        /// These numbers are the wire tags in stored data, so renumbering or reusing one breaks
        /// reading anything already serialized.
        /// </summary>
        [ProtoMember(1)]
        public string Inhaber => this.inhaber;

        [ProtoMember(2)]
        public string BankName => this.bankName;

        [ProtoMember(3)]
        public string Blz => this.blz;

        [ProtoMember(4)]
        public string KtoNr => this.ktoNr;

        [ProtoMember(5)]
        public string Zweck => this.zweck;

        [ProtoMember(6)]
        public string Bic => this.bic;

        [ProtoMember(7)]
        public string Iban => this.iban;

        private readonly string inhaber;
        private readonly string bankName;
        private readonly string blz;
        private readonly string ktoNr;
        private readonly string zweck;
        private readonly string bic;
        private readonly string iban;
    }

}
