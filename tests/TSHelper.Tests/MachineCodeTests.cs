using Xunit;

public class MachineCodeTests
{
    /// <summary>
    /// The code's rules: '7' gives '8', '9' gives '3'.
    /// </summary>
    private static char Map(char c)
    {
        int value = c + c % 9;
        if ((value >= 48 && value <= 57) || (value >= 65 && value <= 90) || (value >= 97 && value <= 122))
            return (char)value;
        return (char)(value > 122 ? value - 10 : value - 9);
    }

    [Fact]
    public void ActivationCodeMapsTheRawCodeFromThisMachine()
    {
        string raw = MachineCodeGenerator.BuildRawCode();
        string code = MachineCodeGenerator.GenerateActivationCode();

        Assert.True(raw == "BFEBFPBFF00I0906EN91701G170193995902316"
            || (raw[5] == 'P' && raw[11] == 'I' && raw[17] == 'N' && raw[23] == 'G'), raw);
        Assert.Equal(raw.Length - 1, code.Length);
        for (int i = 0; i < code.Length; i++)
            Assert.Equal(Map(raw[i]), code[i]);
    }
}
