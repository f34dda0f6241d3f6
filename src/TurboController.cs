/// <summary>
/// Plain singleton for the turbo mode; the soundtrack forces it off for the closing section.
/// </summary>
public class TurboController
{
	private static TurboController _instance;

	public static TurboController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TurboController();
			}
			return _instance;
		}
	}

	public bool IsTurboOn { get; private set; }

	public void ForceTurboStop()
	{
		IsTurboOn = false;
	}
}
