/// <summary>
/// Holds one record: a counter in nData and a string in sData.
/// </summary>
public class Achievement {
  public int nData;
  public string sData = string.Empty;

  public Achievement(string sData) {
    this.sData = sData;
  }

  public void increment() {
    nData++;
  }

  public void increment(int amt) {
    nData += amt;
  }
}
