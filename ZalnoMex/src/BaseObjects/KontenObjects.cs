/*
 * Carries one account's settings with a fixed number, plus a protobuf-serialized map of accounts
 * kept sorted by key.
 */
using System.Collections.Generic;
using ZalnoMex.BaseObjects.Dtos;
using ProtoBuf;
using Utilities.Enums;

namespace ZalnoMex.BaseObjects {
	public class KtoArgs {
		/// <summary>
		/// Collections and address start empty rather than null, so callers can add to them
		/// directly.
		/// </summary>
		public KtoArgs(long nummer, string text = "") {
			Nummer = nummer;
			Text = text;
			Ad = new List<AbrData>();
			Adr = new Adresse();
			Anlagen = new List<Anlage>();
		}

		public long Nummer { get; }
		public string Text { get; set; }
		public byte Ustk { get; set; }
		public KtoType Types { get; set; }
		public long Kst { get; set; }
		public long Bil { get; set; }
		public long Guv { get; set; }
		public long Bwa { get; set; }
		public int Euer4 { get; set; }

		public List<AbrData> Ad { get; set; }
		public Adresse Adr { get; set; }
		public List<Anlage> Anlagen { get; set; }
	}

	[ProtoContract(IgnoreListHandling = true)]
	public class OldKontenData {
		public OldKontenData() {
			Konten = new SortedList<long, KtoDto>();
		}
		/// <summary>
		/// Get-only, so the constructor must create the list that deserialization fills; adding a
		/// duplicate key throws.
		/// </summary>
		[ProtoMember(1)] public SortedList<long, KtoDto> Konten { get; }
	}
}
