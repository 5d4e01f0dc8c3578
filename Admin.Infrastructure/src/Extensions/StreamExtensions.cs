using System.IO;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies contents from one stream to another.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="output">Output stream.</param>
        public static void CopyTo(this Stream input, Stream output)
        {
            var buffer = new byte[8192];

            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                output.Write(buffer, 0, bytesRead);
        }
    }
}
