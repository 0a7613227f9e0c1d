/*
 * Finds the main data directory and caches it, on Windows only. On other platforms Get returns ""
 * and Set does nothing. Get reads the "mand_path" registry value and falls back to a MyDocuments
 * subfolder, which it writes back to the registry. Set stores a new path and clears the cache, so
 * the next Get reads it again.
 */
using Serilog;
using System;
using System.IO;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using Utilities;
using Utilities.Interfaces;

namespace CalriRo.Services;

public class MainPathService : IMainPathService
{
    private readonly ILogger _logger;
    private readonly IFileSystem _fileSystem;

    private string? _mainPfad;

    public MainPathService(ILogger logger, IFileSystem fileSystem)
    {
        _logger = logger;
        _fileSystem = fileSystem;
    }

    public string Get()
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return "";
        }

        if (!string.IsNullOrEmpty(_mainPfad))
        {
            return _mainPfad;
        }

        try
        {
            // If the read throws, the error is logged and the cache is cleared, which sends the
            // code to the fallback below.
            _mainPfad = WinTools.GetMbRegistryString("mand_path");
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "");
            _mainPfad = null;
        }

        if (string.IsNullOrEmpty(_mainPfad))
        {
            _mainPfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "MicroBüro");
            WinTools.SetRegistryObject("mand_path", _mainPfad);
        }

        // The directory is created only when the path is first resolved, because later calls
        // return early from the cache.
        _fileSystem.Directory.CreateDirectory(_mainPfad);
        return _mainPfad;
    }

    public void Set(string path)
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return;
        }

        WinTools.SetRegistryObject("mand_path", path);
        // Clearing the cache makes the next Get read the new registry value and create that
        // directory.
        _mainPfad = null;
    }
}
