/// <summary>
/// Параметры инициализации социалок
/// </summary>
public class InitOptions
{
   
}
