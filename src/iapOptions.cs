/*
 * Serializable wrapper that holds a list of product identifier strings.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct iapOptions{
	public List <string> productList;
}
