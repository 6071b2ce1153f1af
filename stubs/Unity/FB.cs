// Stand-in for the Facebook SDK: nobody is signed in.
public static class FB {
	public static string UserId { get { return ""; } }
}
