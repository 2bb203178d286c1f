/*
 * Runs the console host end to end on scripted input and checks that it reports a line it cannot
 * read, ends on a forfeit and writes the replay together with its .checksums file.
 */
namespace Quantum.Tests {
  using System;
  using System.IO;
  using Xunit;

  public class ConsoleHostTests {
    [Fact]
    public void TheHostPlaysSkipsAnUnreadableLineAndSavesItsRecording() {
      var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".replay");
      var output = new StringWriter();
      var (input, stdout) = (Console.In, Console.Out);
      Console.SetIn(new StringReader("wait 99999999999\nmove 2 5\nforfeit 1\n"));
      Console.SetOut(output);
      // Console input and output are restored in finally, so a failing run does not leave later
      // tests reading the script or writing into the StringWriter.
      try {
        Assert.Equal(0, Quantum.Example.Program.Main(new[] { "Ghostra", "Necram", "--record", path }));
      } finally {
        Console.SetIn(input);
        Console.SetOut(stdout);
      }
      Assert.Contains("Cannot read 'wait 99999999999'", output.ToString());
      Assert.Contains("Player 0 wins", output.ToString());
      Assert.True(File.Exists(path) && File.Exists(path + ".checksums"));
      File.Delete(path);
      File.Delete(path + ".checksums");
    }
  }
}
