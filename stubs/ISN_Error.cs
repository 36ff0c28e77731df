// Stand-in for the iOS native plugin's error type; nothing is ever filled in here.
public class ISN_Error
{
}
