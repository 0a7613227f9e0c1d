/*
 * Performs one-time, process-wide library configuration: MongoDB GUID handling, class maps and
 * conventions, MessagePack defaults, Json.NET defaults with NodaTime, code-page encodings,
 * protobuf NodaTime support and German FluentValidation messages. A semaphore lets one caller in
 * at a time, and the flag turns every call after the first successful one into a no-op; if a step
 * throws, the flag stays false and the next call starts again from the first step.
 */
using FluentValidation;
using MessagePack;
using MessagePack.NodaTime;
using MessagePack.Resolvers;
using ZalnoMex.BaseObjects.Dtos;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.Serialization.JsonNet;
using ProtoBuf.Meta;
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Utilities;
using Utilities.Extension;

namespace ZalnoMex;

public static class Setup
{
    private static readonly SemaphoreSlim _lock = new(1, 1);

    private static bool _alreadyInitialized;

    public static void Register()
    {
        using (_lock.Lock())
        {
            if (_alreadyInitialized)
            {
                return;
            }

            MongoDB.Bson.BsonDefaults.GuidRepresentationMode = MongoDB.Bson.GuidRepresentationMode.V3;
            AddCustomMessagePackSerializer();
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings().ConfigureForNodaTime(DateTimeZoneProviders.Tzdb);

            BsonSerializer.RegisterSerializer(new GuidSerializer(MongoDB.Bson.GuidRepresentation.Standard));

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            ProtoBuf.Meta.RuntimeTypeModel.Default.AddNodaTime();

            ValidatorOptions.Global.LanguageManager.Culture = new CultureInfo("de");

            NodaTime.MongoDBSerializers.LocalDateSerializer.RegisterSerializer();

            CreateMongodbMaps();

            _alreadyInitialized = true;
        }
    }

    private static void AddCustomMessagePackSerializer()
    {
        // Resolvers are consulted in order, so MessagePackPdfDocumentResolver and the NodaTime
        // resolver take precedence over the standard one, and every serialization using the
        // default options is LZ4-compressed.
        var composit = CompositeResolver.Create(
            MessagePackPdfDocumentResolver.Instance,
            NodatimeResolver.Instance,
            StandardResolver.Instance);
        MessagePackSerializer.DefaultOptions = MessagePackSerializerOptions.Standard
            .WithResolver(composit)
            .WithCompression(MessagePackCompression.Lz4BlockArray);
    }

    private static void CreateMongodbMaps()
    {
        BsonClassMap.RegisterClassMap<FstDto>(cm =>
        {
            cm.AutoMap();
            // The three date members are serialized as UTC DateTime values.
            cm.MapMember(c => c.WjAnfang).SetSerializer(new DateTimeSerializer(DateTimeKind.Utc));
            cm.MapMember(c => c.WjEnde).SetSerializer(new DateTimeSerializer(DateTimeKind.Utc));
            cm.MapMember(c => c.BankBuchungSperrenDat).SetSerializer(new DateTimeSerializer(DateTimeKind.Utc));
        });

        const string name = "DictionaryRepresentationConvention";

        var pack = new MongoDB.Bson.Serialization.Conventions.ConventionPack
            {
                new DictionaryRepresentationConvention(MongoDB.Bson.Serialization.Options.DictionaryRepresentation.ArrayOfDocuments)
            };
        // The filter accepts every type, so dictionaries in all mapped classes are stored as
        // arrays of key/value documents.
        MongoDB.Bson.Serialization.Conventions.ConventionRegistry.Register(name, pack, _ => true);
    }
}
