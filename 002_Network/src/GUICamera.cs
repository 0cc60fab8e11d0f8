/// <summary>
/// The table's camera: the setup animator moving it between the seat, table and bet views.
/// </summary>
public class GUICamera : TableSetupAnimator
{
}
