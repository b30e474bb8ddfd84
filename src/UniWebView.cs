using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UniWebViewEdgeInsets {
    /// Create a new inset with four direction space.
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
        this.top = aTop;
        this.left = aLeft;
        this.bottom = aBottom;
        this.right = aRight;
    }

    /// The top space.
    public int top;
    /// The left space.
    public int left;
    /// The bottom space.
    public int bottom;
    /// The right space.
    public int right;

    /// <summary>
    /// The hash is the sum of the four sides, so insets with the same total share a hash; Equals
    /// still compares each side.
    /// </summary>
    override public int GetHashCode () {
        return (top + left + bottom + right).GetHashCode();
    }

    override public bool Equals(object obj) {
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }
        UniWebViewEdgeInsets insets = (UniWebViewEdgeInsets)obj;
        return (top == insets.top) && (left == insets.left) &&
            (bottom == insets.bottom) && (right == insets.right);
    }

    /// <summary>
    /// Null is checked by reference first, so comparing with null never calls Equals on a null
    /// instance.
    /// </summary>
    public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        if (ReferenceEquals(inset1, null)) {
            return ReferenceEquals(inset2, null);
        }
        return inset1.Equals(inset2);
    }

    public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
        return !(inset1 == inset2);
    }
}

/// This structure keeps all information of a message pass from web page to Unity native side.
public struct UniWebViewMessage {

    /// Create a new <c>UniWebViewMessage</c> with raw message string.
    public UniWebViewMessage(string rawMessage) {
        this.rawMessage = rawMessage;
        string[] splitted = rawMessage.Split(new string[]{"://"}, System.StringSplitOptions.None);
        if (splitted.Length >= 2) {
            this.scheme = splitted[0];

            string merged = string.Empty;
            // Any pieces after the first "://" are joined back without the separator.
            for (var i = 1; i < splitted.Length; i++) {
                merged += splitted[i];
            }
            var path_terms = merged.Split("?"[0]);
            // Trailing slashes are dropped, so "path/" and "path" give the same key.
            this.path = path_terms[0].TrimEnd(new char[] {'/'});
            this.args = new Dictionary<string, string>();
            if (path_terms.Length > 1) {
                var argStrings = path_terms[1].Split("&"[0]);
                foreach (var arg in argStrings) {
                    // An argument without "=" is skipped, and a repeated key keeps its last value.
                    var xs = arg.Split("="[0]);
                    if (xs.Length > 1) {
                        this.args[xs[0]] = WWW.UnEscapeURL(xs[1]);
                    }
                }
            }
        } else {
            // Without "://", scheme, path and args are left null.
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
    /// The raw message string.
    public string rawMessage { get; private set; }

    /// The message scheme.
    public string scheme { get; private set; }

    /// The message path. It is the key of the message. For example: uniwebview://path?key1=value1
    public string path { get; private set; }

    /// The arguments of message. In the above key-value pair example. You will got a message here with "value1" for key "key1" in the dictionary.
    public Dictionary<string, string> args { get; private set; }
}
