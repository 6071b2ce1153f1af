/*
 * A Window with no behaviour of its own, used as the type for message dialogs.
 */
using UnityEngine;

public class MessageWindow : Window {}
