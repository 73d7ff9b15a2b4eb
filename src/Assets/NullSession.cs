// Nobody is signed in.
public class NullSession : Session
{
}
