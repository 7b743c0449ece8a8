// The save files through the game's own FileManager and SaveManager.
using System.IO;
using Xunit;

/// <summary>
/// Each test gives Play its own name and looks for the save files in p.Folder, so the tests do not
/// read one another's saves.
/// </summary>
public class SaveTests {
	[Fact]
	public void WrittenTextReadsBack() {
		Play p = new Play("save-write");
		// After the write, no userCommonTEMPORARY file is left in the folder; the assert at the
		// end checks this.
		SaveManager.Instance.Write("userCommon", 0, "{\"apple\":12}");
		FileManager.Result r = SaveManager.Instance.Read("userCommon");
		Assert.Equal(FileManager.CODE.SUCCESS, r.code);
		// The stored text comes back as element 2 of the result's value.
		Assert.Equal("{\"apple\":12}", r.value[2]);
		Assert.False(File.Exists(Path.Combine(p.Folder, "userCommonTEMPORARY")));
	}

	[Fact]
	public void DamagedFileIsRecoveredFromTheBackupAndWrittenBack() {
		Play p = new Play("save-backup");
		// Two writes are made so that the backup holds the earlier text "old" while the main file
		// holds "new". Recovery from the backup therefore returns "old".
		SaveManager.Instance.Write("scoreCommon", 0, "old");
		SaveManager.Instance.Write("scoreCommon", 0, "new");
		string main = Path.Combine(p.Folder, "scoreCommon");
		// Three arbitrary bytes replace the main file, so it can no longer be read as a save.
		File.WriteAllBytes(main, new byte[] { 1, 2, 3 });
		FileManager.Result r = SaveManager.Instance.Read("scoreCommon");
		Assert.Equal(FileManager.CODE.SUCCESS, r.code);
		Assert.Equal(FileManager.TYPE.BACKUP, r.type);
		Assert.Equal("old", r.value[2]);
		// Recovery also writes the main file back, byte for byte equal to the backup.
		Assert.Equal(File.ReadAllBytes(main + "BACKUP"), File.ReadAllBytes(main));
	}

	[Fact]
	public void DamagedFileIsRecoveredFromTheTemporaryCopy() {
		Play p = new Play("save-temp");
		SaveManager.Instance.Write("configCommon", 0, "kept");
		string main = Path.Combine(p.Folder, "configCommon");
		// A good temporary copy is made by hand, then the main file is emptied. Read then reports
		// TYPE.TEMPORARY and returns the text from that copy.
		File.Copy(main, main + "TEMPORARY");
		File.WriteAllBytes(main, new byte[0]);
		FileManager.Result r = SaveManager.Instance.Read("configCommon");
		Assert.Equal(FileManager.TYPE.TEMPORARY, r.type);
		Assert.Equal("kept", r.value[2]);
	}

	[Fact]
	public void WrongMagicNumberOrHashIsRefusedAndRemoved() {
		Play p = new Play("save-magic");
		// A file written by a separately built FileManager with its own constructor arguments is
		// refused by SaveManager and deleted.
		new FileManager(1234, "IV_PLACEHOLDER16", "KEY_PLACEHOLDER_").Write("userChara", 0, "x");
		Assert.NotEqual(FileManager.CODE.SUCCESS, SaveManager.Instance.Read("userChara").code);
		Assert.False(File.Exists(Path.Combine(p.Folder, "userChara")));
		SaveManager.Instance.Write("userSkill", 0, "y");
		string path = Path.Combine(p.Folder, "userSkill");
		byte[] data = File.ReadAllBytes(path);
		// Every bit of the byte at index 6 is flipped, so the file no longer matches what was
		// written. The read fails and the file is removed.
		data[6] ^= 0xff;
		File.WriteAllBytes(path, data);
		Assert.NotEqual(FileManager.CODE.SUCCESS, SaveManager.Instance.Read("userSkill").code);
		Assert.False(File.Exists(path));
	}
}
