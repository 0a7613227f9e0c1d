/*
 * Copies or buffers streams in fixed-size chunks, reporting each chunk's byte count to progress
 * and checking cancellation after every chunk.
 */
namespace Utilities.Extension
{
    public static class StreamExtensions
    {
        public static async Task CopyToAsync(this Stream source, Stream destination, IncrementProgress progress, int bufferSize = 4096, CancellationToken cancellationToken = default)
        {
            var buffer = new byte[bufferSize];
            int bytesRead;
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
            {
                await destination.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                // Cancellation is checked after the write, so a chunk read before cancellation is
                // still written but is not reported.
                cancellationToken.ThrowIfCancellationRequested();
                progress.Report(bytesRead);
            }
        }

        public static async Task<byte[]> ToArrayAsync(this Stream source, IncrementProgress? progress = null, bool keepOpen = false, int bufferSize = 4096, CancellationToken cancellationToken = default)
        {
            // The array is sized from source.Length up front, so source must support Length.
            // totalBytes is the next write offset: reads of 4096, 4096 and 1808 bytes fill offsets
            // 0, 4096 and 8192 of a 10000-byte array.
            var destination = new byte[source.Length];

            var buffer = new byte[bufferSize];

            int totalBytes = 0;
            int bytesRead;
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
            {
                Array.Copy(buffer, 0, destination, totalBytes, bytesRead);
                cancellationToken.ThrowIfCancellationRequested();
                totalBytes += bytesRead;
                progress?.Report(bytesRead);
            }
            if (!keepOpen)
                source.Dispose();

            return destination;
        }
    }
}
