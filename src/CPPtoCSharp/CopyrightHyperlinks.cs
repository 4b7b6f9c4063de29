/*
 * Supplies the product's web page addresses and downloads two of those pages: one to read the
 * latest published build date and one to check whether a build date is banned. The page properties
 * are built from BaseUrl. The two per-product properties choose a page by App.ProductName and
 * return an empty string for any name they do not list. Both download members use a WebClient,
 * retry once after a two-second pause, and call Exponent.Add before the download and
 * Exponent.Remove after it. The build date is located through GetLatestBuildTextLocation, which
 * combines GetCurrentVersionIndex and GetLatestBuildIndex.
 */
using System;
using System.Collections.Generic;
using LorriVik;
using System.Diagnostics;
using System.Reflection.Emit;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Media;
using System.Reflection.Emit;
using Microsoft.CSharp;

namespace CPPtoCSharp
{
	static class CopyrightHyperlinks
	{
		/// <summary>
		/// Passes url straight to Process.Start. Any exception Process.Start throws reaches the
		/// caller.
		/// </summary>
		internal static void OpenHyperlink(string url)
		{
			System.Diagnostics.Process.Start(url);
		}

		/// <summary>
		/// Root that each page property below appends its path to, so changing it moves all of them
		/// at once.
		/// </summary>
		internal static string BaseUrl
		{
			get
			{
				return "https://www.converter-vendor.example";
			}
		}

		internal static string HelpUrl
		{
			get
			{
				return BaseUrl + "/help/csharp-to-cplus-help.html";
			}
		}

		internal static string OrderUrl
		{
			get
			{
				return BaseUrl + "/order/order.html";
			}
		}

		internal static string FreeEditionsUrl
		{
			get
			{
				return BaseUrl + "/free_editions.html";
			}
		}

		internal static string SupportUrl
		{
			get
			{
				return BaseUrl + "/support.html";
			}
		}

		/// <summary>
		/// Not built from BaseUrl, so changing BaseUrl leaves this address as it is.
		/// </summary>
		internal static string SupportEmail
		{
			get
			{
				return "mailto:support@converter-vendor.example";
			}
		}

		/// <summary>
		/// Downloads the support page and returns the text that runs from the end of the
		/// latest-build marker up to the next period. When DateTime.Parse accepts that text, it is
		/// returned as a long date; otherwise it is returned as is. An empty string comes back when
		/// both downloads fail, when no marker is found, when no period follows the marker, or when
		/// any other exception reaches the outer catch.
		/// </summary>
		internal static string MostRecentDownloadedBuildDate
		{
			get
			{
				try
				{
					string html = "";
					// The finally below undoes this call, so Remove runs whether the downloads
					// succeed, fail or return early.
					Exponent.Add();
					System.Net.WebClient client = new System.Net.WebClient();
					// A null Proxy makes WebClient connect directly, without a proxy.
					client.Proxy = null;
					try
					{
						html = client.DownloadString(SupportUrl);
					}
					catch
					{
						// One retry after two seconds. A second failure returns an empty string,
						// and the finally still disposes the client.
						System.Threading.Thread.Sleep(2000);
						try
						{
							html = client.DownloadString(SupportUrl);
						}
						catch
						{
							return "";
						}
					}
					finally
					{
						client.Dispose();
						Exponent.Remove();
					}

					// index is the position just past the marker text, or -1 when neither form of
					// the marker is found.
					int index = GetLatestBuildTextLocation(html, App.ProductName);
					if (index > -1)
					{
						// The date text runs from index to the first '.' after it. With index 60
						// and the period at 78, Substring(60, 18) takes the 18 characters in
						// between.
						int moreIndex = html.IndexOf('.', index);

						if (moreIndex > -1)
						{
							string date = html.Substring(index, moreIndex - index);
							try
							{
								// If DateTime.Parse throws, the raw substring is returned rather
								// than an empty string.
								return DateTime.Parse(date).ToLongDateString();
							}
							catch
							{
								return date;
							}
						}
					}
				}
				catch
				{
				}

				return "";
			}
		}

		internal static string OrderUpgradeUrlForThisPage
		{
			get
			{
				// A product name not listed here yields an empty string rather than an exception.
				switch (App.ProductName)
				{
					case "C++ to VB Converter":
						return BaseUrl + "/order/order_upgrade_cplus_to_vb_converter.html";
					case "C++ to C# Converter":
						return BaseUrl + "/order/order_upgrade_cplus_to_csharp_converter.html";
					case "C++ to Java Converter":
						return BaseUrl + "/order/order_upgrade_cplus_to_java_converter.html";
					case "C# to C++ Converter":
						return BaseUrl + "/order/order_upgrade_csharp_to_cplus_converter.html";
					case "VB to C++ Converter":
						return BaseUrl + "/order/order_upgrade_vb_to_cplus_converter.html";
					case "Java to C++ Converter":
						return BaseUrl + "/order/order_upgrade_java_to_cplus_converter.html";
					case "Java to C# Converter":
						return BaseUrl + "/order/order_upgrade_java_to_csharp_converter.html";
					case "Java to VB Converter":
						return BaseUrl + "/order/order_upgrade_java_to_vb_converter.html";
					case "C# to Java Converter":
						return BaseUrl + "/order/order_upgrade_csharp_to_java_converter.html";
					case "VB to Java Converter":
						return BaseUrl + "/order/order_upgrade_vb_to_java_converter.html";
					case "Instant C#":
						return BaseUrl + "/order/order_upgrade_instant_csharp.html";
					case "Instant VB":
						return BaseUrl + "/order/order_upgrade_instant_vb.html";
					default:
						return "";
				}
			}
		}

		internal static string UpdateInformationUrlForThisPage
		{
			get
			{
				switch (App.ProductName)
				{
					case "C++ to VB Converter":
						return BaseUrl + "/updates/cplus_to_vb_converter_update.html";
					case "C++ to C# Converter":
						return BaseUrl + "/updates/cplus_to_csharp_converter_update.html";
					case "C++ to Java Converter":
						return BaseUrl + "/updates/cplus_to_java_converter_update.html";
					case "C# to C++ Converter":
						return BaseUrl + "/updates/csharp_to_cplus_converter_update.html";
					case "VB to C++ Converter":
						return BaseUrl + "/updates/vb_to_cplus_converter_update.html";
					case "Java to C++ Converter":
						return BaseUrl + "/updates/java_to_cplus_converter_update.html";
					case "Java to C# Converter":
						return BaseUrl + "/updates/java_to_csharp_update.html";
					case "Java to VB Converter":
						return BaseUrl + "/updates/java_to_vb_update.html";
					case "C# to Java Converter":
						return BaseUrl + "/updates/csharp_to_java_update.html";
					case "VB to Java Converter":
						return BaseUrl + "/updates/vb_to_java_update.html";
					case "Instant C#":
						return BaseUrl + "/updates/instant_csharp_update.html";
					case "Instant VB":
						return BaseUrl + "/updates/instant_vb_update.html";
					default:
						return "";
				}
			}
		}
		/// <summary>
		/// Looks first for a "latest build" marker after the current-version marker.
		/// GetLatestBuildIndex falls back to the product-specific build-date marker only when the
		/// version marker is absent.
		/// </summary>
		private static int GetLatestBuildTextLocation(string html, string productName)
		{
			int index = GetCurrentVersionIndex(html, productName);
			return GetLatestBuildIndex(html, productName, index);
		}
		internal static int GetCurrentVersionIndex(string html, string productName)
		{
			string marker = "The current version of <b>" + productName + "</b> is ";
			return Switch.IndexOf(html, marker);
		}
		/// <summary>
		/// Returns the index just past whichever marker matched, or -1. For example, "The latest
		/// build is " found at 40 gives 40 + 20 = 60, since that text is 20 characters long. If the
		/// version marker was found but no build text follows it, the fallback marker is not tried.
		/// </summary>
		internal static int GetLatestBuildIndex(string html, string productName, int currentVersionIndex)
		{
			if (currentVersionIndex > -1)
			{
				int index = Switch.IndexOf(html, "The latest build is ", currentVersionIndex);
				if (index > -1)
					return index + "The latest build is ".Length;
			}
			else
			{
				string marker = "The latest build date for <b>" + productName + "</b> is ";
				int index = Switch.IndexOf(html, marker, 0);
				if (index > -1)
					return index + marker.Length;
			}
			return -1;
		}
		/// <summary>
		/// Downloads the banned-codes page and reports whether the first ten characters of
		/// buildDate appear on it followed by "-*" or by "-" and productName. If both downloads
		/// fail, the search runs against an empty string. buildDate needs at least ten characters,
		/// or Substring throws ArgumentOutOfRangeException. DebuggerHidden keeps the debugger from
		/// stepping into this method.
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		internal static bool IsBannedBuild(string buildDate, string productName)
		{
			string url = BaseUrl + "/banned_codes.html";
			string html = "";
			System.Net.WebClient client = new System.Net.WebClient();
			client.Proxy = null;
			try
			{
				Exponent.Add();
				html = client.DownloadString(url);
			}
			catch
			{
				System.Threading.Thread.Sleep(2000);
				try
				{
					html = client.DownloadString(url);
				}
				catch
				{
				}
			}
			finally
			{
				client.Dispose();
				Exponent.Remove();
			}

			// If the first ten characters are C, the page is searched for "C-*" first and then for
			// "C-" followed by the product name.
			string code = buildDate.Substring(0, 10);
			if (Switch.FindIndex(html, code + "-*") > -1)
				return true;
			// An empty productName skips the product-specific search, so only the "-*" entry can
			// match.
			if (productName.Length > 0 && Switch.FindIndex(html, code + "-" + productName) > -1)
				return true;
			return false;
		}
	}

}
