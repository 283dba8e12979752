/*
 * Each test gets a fresh, uniquely named temp root whose source folder holds two .DWM files, and
 * Dispose deletes the whole tree. The tests exercise FileValidator's lock files and its copy and
 * verify of data files from one folder to another.
 */
using System;
using System.IO;
using FileReader;
using Xunit;

namespace Select.Tests.FileReader {
	public class FileValidatorTests : IDisposable {
		private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private string Source => Path.Combine(_root, "source");
		private string Dest => Path.Combine(_root, "dest");

		public FileValidatorTests() {
			Directory.CreateDirectory(Source);
			File.WriteAllText(Path.Combine(Source, "a.DWM"), "abc");
			File.WriteAllText(Path.Combine(Source, "b.DWM"), "new");
		}

		public void Dispose() {
			Directory.Delete(_root, true);
		}

		[Fact]
		public void LocksAreCreatedSeenAndCleared() {
			// ClearLock reports success even when the folder does not exist yet.
			Assert.True(FileValidator.ClearLock(Dest));
			Assert.True(FileValidator.CreateLock(Dest));
			Assert.True(FileValidator.LockExists(Dest));
			Assert.False(FileValidator.LockExists(Source));
			Assert.True(FileValidator.CreateLock(Source));
			Assert.True(FileValidator.ClearLocks(new[] { Dest, Source }));
			Assert.False(FileValidator.LockExists(Dest) || FileValidator.LockExists(Source));
		}

		[Fact]
		public void MissingFilesAreCopiedAndVerifyReplacesChangedOnes() {
			Assert.True(FileValidator.FilesMissing(Source, Dest));
			// A source folder that does not exist counts as having no missing files.
			Assert.False(FileValidator.FilesMissing(Path.Combine(_root, "none"), Dest));
			FileValidator.CreateLock(Source);

			FileValidator.EnsureDataFilesExist(Source, Dest, false);
			Assert.False(FileValidator.FilesMissing(Source, Dest));
			// The source's lock is not carried over to the destination by the copy.
			Assert.False(FileValidator.LockExists(Dest));
			Assert.Equal(2, Directory.GetFiles(Dest).Length);

			File.WriteAllText(Path.Combine(Dest, "b.DWM"), "old");
			FileValidator.EnsureDataFilesExist(Source, Dest, false);
			// Without verify, a file that already exists is kept even though its content differs.
			Assert.Equal("old", File.ReadAllText(Path.Combine(Dest, "b.DWM")));
			FileValidator.EnsureDataFilesExist(Source, Dest, true);
			Assert.Equal("new", File.ReadAllText(Path.Combine(Dest, "b.DWM")));
			// GetSHA1Hash returns lower-case hex with no separators, as the expected string shows.
			Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", FileValidator.GetSHA1Hash(Path.Combine(Dest, "a.DWM")));
		}
	}
}
