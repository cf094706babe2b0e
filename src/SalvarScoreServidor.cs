/// <summary>
/// Declares an empty class that holds no state and runs nothing.
/// </summary>
public class SalvarScoreServidor {
}
