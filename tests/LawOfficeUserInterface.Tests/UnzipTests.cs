/*
 * Tests two unzip paths: the Unzip extension on byte arrays, and SharpZipLateBiding, which
 * extracts a zip file into a folder and raises progress and completion events. Each test gets its
 * own temporary folder with a fresh GUID name, created in the constructor and deleted with its
 * contents in Dispose. Zip builds archives in memory from name and content pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using LawOfficeUserInterface;
using TORMETO.LawOfficeUserInterfaceAutoUpdater.Helpers;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class UnzipTests : IDisposable
    {
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "unzip-" + Guid.NewGuid().ToString("N"));

        public UnzipTests()
        {
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            Directory.Delete(pasta, true);
        }

        // Entries as name, content pairs (null content: a folder).
        private static byte[] Zip(params object[] entradas)
        {
            var memoria = new MemoryStream();
            using (var zip = new ZipOutputStream(memoria))
                for (int i = 0; i < entradas.Length; i += 2)
                {
                    // Null content becomes an empty entry; a name ending in "/" marks a folder in
                    // the ZIP format.
                    var dados = entradas[i + 1] as byte[] ?? new byte[0];
                    zip.PutNextEntry(new ZipEntry((string)entradas[i]) { Size = dados.Length });
                    zip.Write(dados, 0, dados.Length);
                }
            // The bytes are read after the using block, because disposing the ZipOutputStream
            // finishes the archive. ToArray still works on the closed MemoryStream.
            return memoria.ToArray();
        }

        [Fact]
        public void ZippedBytesAreUnzipped()
        {
            // 500 repeats of 18 UTF-8 bytes (º takes two) give 9000 bytes to round-trip, both with
            // and without the 512 argument.
            var texto = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("Processo nº 123; ", 500)));
            var zip = Zip("dados.txt", texto);
            Assert.Equal(texto, zip.Unzip());
            Assert.Equal(texto, zip.Unzip(512));
        }

        [Fact]
        public void ZipFileIsExtractedWithProgressAndCompletion()
        {
            // 700000 seeded random bytes barely compress, so the large file is expected to report
            // one progress step between 1 and 99 before reaching 100.
            var grande = new byte[700000];
            new Random(1).NextBytes(grande);
            var arquivo = Path.Combine(pasta, "atualizacao.zip");
            // The archive holds a folder, a file inside it, leia.txt (which must overwrite the
            // existing "antigo" copy), and ../fora.txt, whose path points outside the output
            // folder and must not land there.
            File.WriteAllBytes(arquivo, Zip("bin/", null, "bin/grande.dat", grande,
                "leia.txt", Encoding.UTF8.GetBytes("ok"), "../fora.txt", Encoding.UTF8.GetBytes("x")));
            var saida = Path.Combine(pasta, "saida");
            Directory.CreateDirectory(saida);
            File.WriteAllText(Path.Combine(saida, "leia.txt"), "antigo");

            var progresso = new List<ProgressChangedEventArgs>();
            AsyncCompletedEventArgs fim = null;
            var extrator = new SharpZipLateBiding(AppDomain.CurrentDomain.BaseDirectory);
            extrator.ExtractProgressChanged += (s, e) => progresso.Add(e);
            extrator.ExtractFileCompleted += (s, e) => fim = e;
            extrator.ExtractFilesTo(arquivo, saida);

            Assert.Equal(grande, File.ReadAllBytes(Path.Combine(saida, "bin", "grande.dat")));
            Assert.Equal("ok", File.ReadAllText(Path.Combine(saida, "leia.txt")));
            Assert.False(File.Exists(Path.Combine(pasta, "fora.txt")));
            Assert.NotNull(fim);
            Assert.False(fim.Cancelled);
            Assert.Null(fim.Error);

            // For files, UserState is the output path combined with the entry name; for the folder
            // entry, it is the bare entry name "bin/".
            var doGrande = progresso.Where(p => Equals(p.UserState, Path.Combine(saida, "bin/grande.dat"))).Select(p => p.ProgressPercentage).ToList();
            Assert.Equal(2, doGrande.Count);
            Assert.InRange(doGrande[0], 1, 99);
            Assert.Equal(100, doGrande[1]);
            Assert.Equal(100, progresso.Single(p => Equals(p.UserState, "bin/")).ProgressPercentage);
            Assert.Equal(100, progresso.Single(p => Equals(p.UserState, Path.Combine(saida, "leia.txt"))).ProgressPercentage);
        }

        [Fact]
        public void CompletionIsRaisedWhenTheZipCannotBeRead()
        {
            var arquivo = Path.Combine(pasta, "nao-existe.zip");
            AsyncCompletedEventArgs fim = null;
            var extrator = new SharpZipLateBiding(AppDomain.CurrentDomain.BaseDirectory);
            extrator.ExtractFileCompleted += (s, e) => fim = e;
            // A missing archive throws to the caller, and the completion event is still raised,
            // carrying the same exception type as its error.
            Assert.Throws<FileNotFoundException>(() => extrator.ExtractFilesTo(arquivo, pasta));
            Assert.NotNull(fim);
            Assert.False(fim.Cancelled);
            Assert.IsType<FileNotFoundException>(fim.Error);
        }
    }
}
