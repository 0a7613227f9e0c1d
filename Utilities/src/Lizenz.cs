/*
 * Bundles a name, license, project URL and license URL into one record with value equality.
 */
namespace Utilities;

public record Lizenz(string Name, string License, string ProjectUrl, string LicenseUrl);
